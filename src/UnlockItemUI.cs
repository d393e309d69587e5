/*
 * Shows progress toward unlocking an item as a fill gauge with a percent label, animates it from
 * the old value to the new one, and saves progress straight away. When the gauge is full, a
 * pulsing get button appears. Pressing it plays a rewarded ad, and a rewarded result unlocks the
 * item, adds it to the inventory as a weapon, skin or dance, and shows effects. UpdateItemData is
 * the entry point. Saving advances the stored currentKey once progress reaches the maximum, and
 * OnRewardHandle depends on that by subtracting one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using lorveVel;

public class UnlockItemUI : MonoBehaviour
{
    public enum UnlockItemState
    {
        None,
        Lock,
        Unlock,
    }
    
    public Image back = null;    
    public Image fill = null;
    public Text percentText = null;
    public GameObject getButton = null;
    public GameObject fxAura = null;
    public GameObject fxStar = null;
    /// <summary>
    /// Set to Lock when saved progress reaches the maximum, and to Unlock after a rewarded ad.
    /// </summary>
    [HideInInspector] public UnlockItemState unlockItemState = UnlockItemState.None;
    
    private int updateValue = 0;
    
    private ItemData currentData = null;

    private void Start()
    {
        getButton.SetActive(false);

        fxAura.SetActive(false);
        fxStar.SetActive(false);
    }

    private void Update()
    {
    }

    public void UpdateItemData(ItemData data, int currentValue, int targetValue, int maxValue)
    {
        back.sprite = data.unlock;
        fill.sprite = data.unlock;

        currentData = data;

        // The gauge starts at the old value; for example current 30 and max 200 gives 0.15 and the
        // label "15%".
        fill.fillAmount = (float)currentValue / maxValue;
        percentText.text = string.Format("{0}%", (int)(fill.fillAmount * 100));

        updateValue = targetValue;

        StartCoroutine(RunFill(currentValue, targetValue, maxValue));

        // Progress is saved before the animation plays out, so it is kept even if the coroutine is
        // cut short.
        SaveUnlockItemData(targetValue, maxValue);
    }

    private IEnumerator RunFill(int currentValue, int targetValue, int maxValue)
    {
        yield return new WaitForSeconds(0.5f);

        PlaySoundGaugeFill(1);
        // The one-second sound matches this one-second linear tween to the target fraction.
        fill.DOFillAmount((float)targetValue / maxValue, 1).SetEase(Ease.Linear);

        // The full-gauge check waits until the count loop ends, which takes about two seconds.
        yield return StartCoroutine(CountText(currentValue, targetValue, maxValue));
        if (fill.fillAmount >= 1)
        {            
            PlaySoundGaugeComplete();

            getButton.transform.localScale = Vector3.zero;
            getButton.SetActive(true);
            getButton.transform.DOScale(1, 0.25f).SetEase(Ease.InOutBack);
            percentText.gameObject.SetActive(false);
            // Fades the fill's UIEffect color factor to 0 over one second once the gauge is full.
            DOTween.To(
                () => fill.GetComponent<Coffee.UIEffects.UIEffect>().colorFactor,
                x=>fill.GetComponent<Coffee.UIEffects.UIEffect>().colorFactor = x,
                0,
                1);

            yield return new WaitForSeconds(0.3f);
            // After the pop-in, the button keeps pulsing between scale 1 and 0.75 with no end.
            getButton.transform.DOScale(0.75f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    private IEnumerator CountText(int currentValue, int targetValue, int maxValue)
    {
        float time = 2;
        float cValue = currentValue;
        // The step covers the gap in two seconds whatever its size; 30 to 100 steps 35 per second.
        // If target is not above current, the loop never runs.
        float offset = (targetValue - cValue) / time;
        while (cValue < targetValue)
        {
            cValue += offset * Time.deltaTime;            
            // The label reads the tweened fill, not cValue, so it follows the one-second tween and
            // then holds the final percent.
            percentText.text = string.Format("{0}%", (int)(fill.fillAmount * 100));
            yield return null;
        }
    }

    public void OnClickGet()
    {
        string placementKey = AdTypeService.Instance.GetUnlockPlacementKey(currentData);
        AdTypeService.Instance.ShowRewardedAd(OnRewardHandle, placementKey);

        FirebaseService.Instance.AnalyticsRewardADUnlockItemCounter();
    }

    private void OnRewardHandle(AdTypeService.RewardReaction reaction)
    {
        if(reaction == AdTypeService.RewardReaction.RewardReaction_Rewarded)
        {
            // SaveUnlockItemData already advanced currentKey when progress hit the maximum, so the
            // item being claimed is the previous key.
            int key = LocalFile.Instance.UnlockItemSaveData.currentKey - 1;
            if(TableManager.Instance.UnlockItemImmediately(key))
            {
                // Each as-cast gives null unless currentData is of that type, and the added name
                // is the asset's name.
                WeaponData weapon = currentData as WeaponData;
                if(weapon)
                {
                    LocalFile.Instance.AddWeapon(weapon.name);
                }

                SkinData skin = currentData as SkinData;
                if(skin)
                {
                    LocalFile.Instance.AddSkin(skin.name);
                }

                DanceData dance = currentData as DanceData;
                if(dance)
                {
                    LocalFile.Instance.AddDance(dance.name);
                }

                LocalFile.Instance.InventorySaveDataSave();
            }

            // The state and effects change on any rewarded result, even when UnlockItemImmediately
            // returns false.
            unlockItemState = UnlockItemState.Unlock;
            getButton.SetActive(false);

            fxAura.SetActive(true);
            fxStar.SetActive(true);
        }
    }

    private void PlaySoundGaugeFill(float duration)
    {
        if(GameSound.Instance != null)
        {
            GameSound.Instance.PlaySoundGaugeFill(duration);
        }
    }

    private void PlaySoundGaugeComplete()
    {
        if(GameSound.Instance != null)
        {
            GameSound.Instance.PlaySoundGaugeComplete();
        }
    }

    private void SaveUnlockItemData(int targetValue, int maxValue)
    {
        // Below the maximum, progress is kept. At or above it, progress resets to 0 and the key
        // moves on; for example target 200 with max 200 stores 0 and increments currentKey.
        if (targetValue < maxValue)
        {
            LocalFile.Instance.UnlockItemSaveData.currentValue = targetValue;
        }
        else
        {
            LocalFile.Instance.UnlockItemSaveData.currentValue = 0;
            LocalFile.Instance.UnlockItemSaveData.currentKey++;
            unlockItemState = UnlockItemState.Lock;
            Debug.Log("lock");
        }

        LocalFile.Instance.UnlockItemSaveDataSave();
    }
}
