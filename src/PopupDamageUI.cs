using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Damage number over a hit actor: rises, fades, then destroys itself.
/// </summary>
public class PopupDamageUI : MonoBehaviour
{
    public Text text;
    public float moveDistance = 100f;
    public float time = 1f;

    public void SetText(bool headShot, int damage)
    {
        // Head shots are marked with a '!' and shown larger.
        text.text = headShot ? string.Format("{0}!", damage) : damage.ToString();
        transform.localScale = headShot ? Vector3.one * 1.5f : Vector3.one;
        StartCoroutine(RunPopup());
    }

    IEnumerator RunPopup()
    {
        // Waits a frame so the position set by the caller after SetText is where the rise starts.
        yield return null;
        transform.DOMove(transform.position + Vector3.up * moveDistance, time).SetEase(Ease.OutCubic);
        text.DOFade(0f, time);
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
}
