using UnityEngine;
using DG.Tweening;

/// <summary>
/// Coins that fly across the screen to a gold label, then hand their gold to the callback and go.
/// </summary>
public class GetCoins : MonoBehaviour
{
    public float moveTime = 0.75f;

    int gold;
    DelegateFunc.callParam02 call;

    public void Force(Vector3 from, Vector3 to, int gold, DelegateFunc.callParam02 call)
    {
        this.gold = gold;
        this.call = call;

        transform.position = from;
        if (GameSound.Instance != null) GameSound.Instance.PlaySoundCoinEffect();
        transform.DOMove(to, moveTime).SetEase(Ease.InBack).OnComplete(OnArrive);
    }

    void OnArrive()
    {
        if (call != null) call(gold);
        Destroy(gameObject);
    }
}
