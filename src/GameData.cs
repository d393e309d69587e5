/*
 * Asset that holds the skin, dance and weapon item lists edited in the inspector and looks items
 * up by asset name. Each typed lookup scans its list in order and returns the first whose name
 * matches, or null; GetItem tries weapons, then dances, then skins, so a name present in two lists
 * resolves to the weapon.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New GameData", menuName = "Scriptables/GameData", order = 2)]
public class GameData : ScriptableObject
{
    [Header("스킨 데이터")]
    [SerializeField] List<SkinData> skinDatas = new List<SkinData>();
    public List<SkinData> SkinDatas { get { return skinDatas; } }

    public SkinData GetSkin(string s)
    {
        for (int i = 0; i < skinDatas.Count; i++)
        {
            if(skinDatas[i].name == s)
            {
                return skinDatas[i];
            }
        }
        return null;
    }
    public List<ItemData> GetSkinList()
    {
        // Returns a new list of the same references typed as ItemData; adding or removing entries
        // does not touch the asset's list, while the SkinDatas property exposes the stored list
        // itself.
        return new List<ItemData>(skinDatas);
    }

    [Header("댄스 데이터")]
    [SerializeField] List<DanceData> danceDatas = new List<DanceData> ();
    public List<DanceData> DanceDatas { get { return danceDatas; } }

    public DanceData GetDance(string s)
    {
        for (int i = 0; i < danceDatas.Count; i++)
        {
            if (danceDatas[i].name == s)
            {
                return danceDatas[i];
            }
        }
        return null;
    }
    
    public List<ItemData> GetDanceList()
    {
        return new List<ItemData>(danceDatas);
    }

    [Header("총기 데이터")]
    [SerializeField] List<WeaponData> weaponDatas = new List<WeaponData>();
    public List<WeaponData> WeaponDatas { get { return weaponDatas; } }

    public WeaponData GetWeapon(string s)
    {
        for (int i = 0; i < weaponDatas.Count; i++)
        {
            if (weaponDatas[i].name == s)
            {
                return weaponDatas[i];
            }
        }
        return null;
    }

    public List<ItemData> GetWeaponList()
    {
        return new List<ItemData>(weaponDatas);
    }

    public ItemData GetItem(string s)
    {
        ItemData data;

        data = GetWeapon(s);
        if (data != null)
        {
            return data;
        }
        
        data = GetDance(s);
        if (data != null)
        {
            return data;
        }
        
        data = GetSkin(s);
        // Null when none of the three lists has the name.
        return data;
    }
}
