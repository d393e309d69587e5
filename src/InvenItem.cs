/*
 * Fills one inventory slot from an ItemData. Open shows the item's sprite or, if there is none,
 * its localised name; it lights one tier mark per tier for weapons, tints the icon and shows the
 * lock for locked or ad-locked items, and stores a callback. OnClick passes this slot to that
 * callback unless the slot is already selected, and Selected and UnSelected toggle the highlight.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Coffee.UIEffects;
using TFT;
public class InvenItem : MonoBehaviour
{
    public Image image;
    public GameObject select;
    public GameObject disable;
    public Transform tiers;
    public GameObject itemlock;
    public Text text;

    DelegateFunc.callParam04<InvenItem> call;
    [HideInInspector]
    public ItemData data;
    public void Open(bool have, bool use, ItemData data , DelegateFunc.callParam04<InvenItem> call)
    {
        this.call = call;
        this.data = data;

        if (use) select.SetActive(true);
        else if(!use) select.SetActive(false);

        disable.SetActive(false);
        if (data.sprite)
        {
            image.sprite = data.sprite;
            image.gameObject.SetActive(true);
            text.gameObject.SetActive(false);
        }
        else
        {

            text.text = LocalisationSystem.Get(data.itemName, true);
            image.gameObject.SetActive(false);
            text.gameObject.SetActive(true);
        }
        // Marks of an item shown before are switched off first.
        for (int i = 0; i < tiers.childCount; i++)
            tiers.GetChild(i).gameObject.SetActive(false);
        if (data as WeaponData != null)
        {
            // data.tier must not exceed the child count of tiers.
            for (int i = 0; i < data.tier; i++)
                tiers.GetChild(i).gameObject.SetActive(true);
        }

        if (data.Islock())
        {
            // A factor of 1 applies the UIEffect colour fully, which marks a locked item.
            image.GetComponent<UIEffect>().colorFactor = 1;
        }
        else
        {
            // 0 is the untinted look, as the unlock gauge fades to when an item becomes available.
            image.GetComponent<UIEffect>().colorFactor = 0;
        }
        // The lock icon appears for either kind of lock, while the tint above follows Islock only.
        itemlock.SetActive(data.IsADlock() || data.Islock());

    }
    IEnumerator RunOpen()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(1f, 0.25f).SetEase(Ease.InOutBack);
        yield return null;
    }
    public void OnClick()
    {
        if (select.activeSelf) return;
        call(this);
    }
    public void Selected()
    {
        select.SetActive(true);
    }
    public void UnSelected()
    {
        select.SetActive(false);
    }

    public void ADUnlock()
    {
        // A key of -1 stops here with nothing changed. Otherwise the lock is hidden, the key is
        // removed from the saved unlock list and the save is written at once.
        int key = data.GetUnlockTableKey();
        if (key == -1) return;
        itemlock.SetActive(false);
        lorveVel.LocalFile.Instance.UnlockItemSaveData.unlockSaveKey.Remove(key);
        lorveVel.LocalFile.Instance.UnlockItemSaveDataSave();
    }

}
