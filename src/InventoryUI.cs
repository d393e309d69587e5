using System.Collections.Generic;
using UnityEngine;
using lorveVel;

/// <summary>
/// Inventory of skins, dances and weapons: one tab at a time, its items as InvenItems; the
/// Previous/Next buttons page through the tabs.
/// </summary>
public class InventoryUI : MonoBehaviour
{
    public enum TabType
    {
        Skin,
        Dance,
        Weapon,
    }

    public GameObject invenItemPrefab;
    public Transform content;

    TabType tab = TabType.Skin;
    List<ItemData> datas = new List<ItemData>();
    List<InvenItem> items = new List<InvenItem>();
    InvenItem adItem = null;

    public void Open()
    {
        gameObject.SetActive(true);
        GameManager.Instance.OpenInventory();
        GameSound.Instance.PlaySoundPopupOpen();

        // Every opening starts on the skin tab, with no dance to end.
        tab = TabType.Skin;
        ChangeTab(tab);
    }

    public void OnClickClose()
    {
        GameSound.Instance.PlaySoundButtonSuccess();
        gameObject.SetActive(false);
        GameManager.Instance.BasePlayerIdleAnimation();
        GameManager.Instance.CloseInventory();
    }

    // Tab
    public void OnClickSkin()
    {
        GameSound.Instance.PlaySoundButtonSuccess();
        ChangeTab(TabType.Skin);
    }

    public void OnClickDance()
    {
        GameSound.Instance.PlaySoundButtonSuccess();
        ChangeTab(TabType.Dance);
    }

    public void OnClickWeapon()
    {
        GameSound.Instance.PlaySoundButtonSuccess();
        ChangeTab(TabType.Weapon);
    }

    void ChangeTab(TabType t)
    {
        // Leaving the dance tab ends a dance played by selecting one and shows the weapon again.
        if (tab == TabType.Dance && t != TabType.Dance)
        {
            GameManager.Instance.BasePlayerIdleAnimation();
        }

        tab = t;

        switch (tab)
        {
            case TabType.Skin:
                datas = GameManager.Instance.gameData.GetSkinList();
                break;
            case TabType.Dance:
                datas = GameManager.Instance.gameData.GetDanceList();
                break;
            case TabType.Weapon:
                datas = GameManager.Instance.gameData.GetWeaponList();
                break;
        }

        UpdatePage();
    }

    // Page: Next goes skins, dances, weapons and round again; Previous the other way.
    public void OnClickPrevious()
    {
        MovePage(ButtonTypes.Previous);
    }

    public void OnClickNext()
    {
        MovePage(ButtonTypes.Next);
    }

    void MovePage(ButtonTypes type)
    {
        int count = System.Enum.GetValues(typeof(TabType)).Length;
        int step = type == ButtonTypes.Next ? 1 : count - 1;

        GameSound.Instance.PlaySoundButtonSuccess();
        ChangeTab((TabType)(((int)tab + step) % count));
    }

    /// <summary>
    /// Makes a fresh InvenItem for every item of the tab, so no slot keeps the look of another;
    /// each is named after its item.
    /// </summary>
    void UpdatePage()
    {
        EvnoraFunc.DestroyChildren(content);
        items.Clear();

        for (int i = 0; i < datas.Count; i++)
        {
            ItemData data = datas[i];
            GameObject obj = Instantiate(invenItemPrefab, content);
            obj.name = data.name;
            obj.SetActive(true);

            InvenItem item = obj.GetComponent<InvenItem>();
            item.Open(LocalFile.Instance.HaveItem(data.name), LocalFile.Instance.UseItem(data.name), data, OnClickItem);
            items.Add(item);
        }
    }

    /// <summary>
    /// Owned: selected. Locked by the unlock table: refused. AD-locked: offered for a rewarded ad.
    /// Otherwise bought for its price when the gold is enough.
    /// </summary>
    void OnClickItem(InvenItem item)
    {
        ItemData data = item.data;

        if (LocalFile.Instance.HaveItem(data.name))
        {
            GameSound.Instance.PlaySoundButtonSuccess();
            Select(item);
            return;
        }

        if (data.Islock())
        {
            GameSound.Instance.PlaySoundButtonFailed();
            return;
        }

        if (data.IsADlock())
        {
            GameSound.Instance.PlaySoundButtonSuccess();
            adItem = item;
            AdTypeService.Instance.ShowRewardedAd(OnRewardHandle, AdTypeService.Instance.GetUnlockPlacementKey(data));
            return;
        }

        int gold = LocalFile.Instance.GameOptionData.gold;
        if (gold < data.price)
        {
            GameSound.Instance.PlaySoundBuyFailed();
            return;
        }

        GameSound.Instance.PlaySoundButtonSuccess();
        GameManager.Instance.UI.SetCoins(gold - data.price);
        Add(data);
        Select(item);
    }

    void OnRewardHandle(AdTypeService.RewardReaction reaction)
    {
        if (reaction == AdTypeService.RewardReaction.RewardReaction_Rewarded && adItem != null)
        {
            GameSound.Instance.PlaySoundReward();
            adItem.ADUnlock();
            Add(adItem.data);
            LocalFile.Instance.InventorySaveDataSave();
        }
        adItem = null;
    }

    void Add(ItemData data)
    {
        switch (tab)
        {
            case TabType.Skin: LocalFile.Instance.AddSkin(data.name); break;
            case TabType.Dance: LocalFile.Instance.AddDance(data.name); break;
            case TabType.Weapon: LocalFile.Instance.AddWeapon(data.name); break;
        }
    }

    void Select(InvenItem item)
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].UnSelected();
        }
        item.Selected();

        string itemName = item.data.name;
        switch (tab)
        {
            case TabType.Skin:
                LocalFile.Instance.inventorySaveData.selectSkin = itemName;
                GameManager.Instance.CreateUserAvatar(itemName);
                break;
            case TabType.Dance:
                LocalFile.Instance.inventorySaveData.selectDance = itemName;
                GameManager.Instance.BasePlayerDanceAnimation(((DanceData)item.data).DanceAnimationName);
                break;
            case TabType.Weapon:
                LocalFile.Instance.inventorySaveData.selectWeapon = itemName;
                GameManager.Instance.SetBasePlayerWeapon(itemName);
                break;
        }

        LocalFile.Instance.InventorySaveDataSave();
    }
}
