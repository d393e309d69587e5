/*
 * An item asset with name, price, tier and sprites. Its lock checks look up the asset name
 * (this.name, not itemName) in TableManager unlock tables and compare it with LocalFile unlock
 * save data.
 */
using UnityEngine;
using lorveVel;

public class ItemData : ScriptableObject
{
	[Header("이름")]
	public string itemName = "UNKNOWN";
	
	[Header("가격")]
	public int price = 0;
	
	[Header("티어")]
	public int tier = 1;
	
	[Header("2d Image")]
	public Sprite sprite;
	
	[Header("Unlock Image")]
	public Sprite unlock;
	
	/// <summary>
	/// Unlocked if there is no unlock sprite, if the name is in no unlock group, or if it appears
	/// at keys 1 to currentKey - 1; for example, currentKey 3 checks keys 1 and 2.
	/// </summary>
	public bool Islock()
	{
		//해제 가능한 무언가인가?
		if(unlock == null)
			return false;
		
		//어떤 조건으로 해제 가능한가?
		bool find = false;
		foreach(var group in TableManager.Instance.UnlockItems)
		{
			foreach(var kv in group.Value)
			{
				if(kv.Value == this.name)
				{
					find = true;
					break;
				}
			}
			
			if(find)
				break;
		}
		
		if(find == false)
			return false;
		
		//현재 해제 인덱스 이하의의 키를 사용해서 해제됐는가?
		int last = LocalFile.Instance.UnlockItemSaveData.currentKey;
		for(int i=1;i<last;i++)
		{
			var unlockItemName = TableManager.Instance.GetUnlockItemName(i);
			if(unlockItemName == this.name)
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Only for unlocked items: true when the key that unlocked it is listed in unlockSaveKey.
	/// </summary>
	public bool IsADlock()
	{
		if(Islock())
			return false;
		
		int tableKey = GetUnlockTableKey(LocalFile.Instance.UnlockItemSaveData.currentKey);
		if(tableKey == -1)
			return false;
		
		return LocalFile.Instance.UnlockItemSaveData.unlockSaveKey.Contains(tableKey);
	}
	
	protected int GetUnlockTableKey(int k)
	{
		for(int i=1;i<k;i++)
		{
			var unlockItemName = TableManager.Instance.GetUnlockItemName(i);
			if(unlockItemName == this.name)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Keys are 1-based, so 1 to Count inclusive are searched; -1 means not found.
	/// </summary>
	public int GetUnlockTableKey()
	{
		int count = TableManager.Instance.UnlockItems.Count;
		
		for(int i=1;i<=count;i++)
		{
			var unlockItemName = TableManager.Instance.GetUnlockItemName(i);
			if(unlockItemName == this.name)
			{
				return i;
			}
		}
		
		return -1;
	}
}
