using System.Collections.Generic;
using UnityEngine;
using lorveVel;

/// <summary>
/// Inventory of skins, dances and weapons, one tab each, shown a page of InvenItems at a time.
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
    public int itemCountPerPage = 6;
    public GameObject previousButton;
    public GameObject nextButton;

    TabType tab = TabType.Skin;
    int page = 0;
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
        page = 0;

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

    // Page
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
        int lastPage = Mathf.Max(0, (datas.Count - 1) / itemCountPerPage);

        if (type == ButtonTypes.Previous && page > 0)
        {
            page--;
        }
        else if (type == ButtonTypes.Next && page < lastPage)
        {
            page++;
        }
        else
        {
            return;
        }

        GameSound.Instance.PlaySoundButtonSuccess();
        UpdatePage();
    }

    /// <summary>
    /// Makes a fresh InvenItem for every item of the page, so no slot keeps the look of another.
    /// </summary>
    void UpdatePage()
    {
        EvnoraFunc.DestroyChildren(content);
        items.Clear();

        int start = page * itemCountPerPage;
        for (int i = start; i < datas.Count && i < start + itemCountPerPage; i++)
        {
            ItemData data = datas[i];
            GameObject obj = Instantiate(invenItemPrefab, content);
            obj.SetActive(true);

            InvenItem item = obj.GetComponent<InvenItem>();
            item.Open(LocalFile.Instance.HaveItem(data.name), LocalFile.Instance.UseItem(data.name), data, OnClickItem);
            items.Add(item);
        }

        previousButton.SetActive(page > 0);
        nextButton.SetActive(start + itemCountPerPage < datas.Count);
    }

    /// <summary>
    /// Owned: selected. AD-locked: offered for a rewarded ad. Otherwise bought for its price, when
    /// it is not locked and the gold is enough.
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

        if (data.IsADlock())
        {
            GameSound.Instance.PlaySoundButtonSuccess();
            adItem = item;
            AdTypeService.Instance.ShowRewardedAd(OnRewardHandle, AdTypeService.Instance.GetUnlockPlacementKey(data));
            return;
        }

        int gold = LocalFile.Instance.GameOptionData.gold;
        if (data.Islock() || gold < data.price)
        {
            GameSound.Instance.PlaySoundBuyFailed();
            return;
        }

        GameSound.Instance.PlaySoundButtonSuccess();
        GameManager.Instance.UI.SetCoins(gold - data.price);
        switch (tab)
        {
            case TabType.Skin: LocalFile.Instance.AddSkin(data.name); break;
            case TabType.Dance: LocalFile.Instance.AddDance(data.name); break;
            case TabType.Weapon: LocalFile.Instance.AddWeapon(data.name); break;
        }
        Select(item);
    }

    void OnRewardHandle(AdTypeService.RewardReaction reaction)
    {
        if (reaction == AdTypeService.RewardReaction.RewardReaction_Rewarded)
        {
            if (adItem != null) adItem.ADUnlock();
        }
        adItem = null;
    }

    void Select(InvenItem item)
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].UnSelected();
        }
        item.Selected();

        string s = item.data.name;
        switch (tab)
        {
            case TabType.Skin:
                LocalFile.Instance.inventorySaveData.selectSkin = s;
                GameManager.Instance.CreateUserAvatar(s);
                break;
            case TabType.Dance:
                LocalFile.Instance.inventorySaveData.selectDance = s;
                GameManager.Instance.BasePlayerDanceAnimation(((DanceData)item.data).DanceAnimationName);
                break;
            case TabType.Weapon:
                LocalFile.Instance.inventorySaveData.selectWeapon = s;
                GameManager.Instance.SetBasePlayerWeapon(s);
                break;
        }

        LocalFile.Instance.InventorySaveDataSave();
    }
}
