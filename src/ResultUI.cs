using UnityEngine;
using UnityEngine.UI;
using lorveVel;

/// <summary>
/// End-of-stage panel: gold and unlock gauge on success, Next and Replay buttons.
/// </summary>
public class ResultUI : MonoBehaviour
{
    public GameObject success;
    public GameObject failed;
    public Text goldText;
    public UnlockItemUI unlockItemUI;

    public void Open(bool success)
    {
        gameObject.SetActive(true);
        this.success.SetActive(success);
        failed.SetActive(!success);
        unlockItemUI.gameObject.SetActive(false);

        if (success)
        {
            // The points gathered in the stage are paid out as gold.
            int point = StageManager.Instance.point;
            goldText.text = string.Format("{0}", point);
            GameManager.Instance.UI.AddCoins(point);
            GameSound.Instance.PlaySoundReward();

            UpdateUnlockItem();
        }
        else
        {
            GameSound.Instance.PlaySoundStageFailed();
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Each win moves the gauge of the current unlock item on by its step, up to its desired value.
    /// </summary>
    void UpdateUnlockItem()
    {
        int key = LocalFile.Instance.UnlockItemSaveData.currentKey;
        // Nothing is left to unlock once the keys run past the table.
        if (TableManager.Instance.UnlockItemContains(key) == false) return;

        ItemData data = GameManager.Instance.gameData.GetItem(TableManager.Instance.GetUnlockItemName(key));
        if (data == null) return;

        int currentValue = LocalFile.Instance.UnlockItemSaveData.currentValue;
        int maxValue = TableManager.Instance.GetUnlockItemDesiredValue(key);
        int targetValue = Mathf.Min(currentValue + TableManager.Instance.GetUnlockItemDesiredValueStep(key), maxValue);

        unlockItemUI.gameObject.SetActive(true);
        unlockItemUI.UpdateItemData(data, currentValue, targetValue, maxValue);
    }

    public void OnClickNext()
    {
        // A full gauge left without claiming keeps its item behind an ad in the inventory.
        if (unlockItemUI.unlockItemState == UnlockItemUI.UnlockItemState.Lock)
        {
            int key = LocalFile.Instance.UnlockItemSaveData.currentKey - 1;
            if (!LocalFile.Instance.UnlockItemSaveData.unlockSaveKey.Contains(key))
            {
                LocalFile.Instance.UnlockItemSaveData.unlockSaveKey.Add(key);
            }
            LocalFile.Instance.UnlockItemSaveDataSave();
        }

        if (AdTypeService.Instance.AdCoolTimeComplete())
        {
            AdTypeService.Instance.ShowInterstitialAd(GameManager.Instance.NextStage);
        }
        else
        {
            GameManager.Instance.NextStage();
        }
    }

    public void OnClickReplay()
    {
        GameManager.Instance.Replay();
    }
}
