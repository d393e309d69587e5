/*
 * Shows floating hit text. Each Play method checks its Text template, then a coroutine clones that
 * template under this object, places the clone at the screen point of the world hit position
 * through Camera.main, animates it with DOTween and destroys it. The templates are only copied,
 * never moved or faded, so several effects can overlap.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class HitEffectText : MonoBehaviour
{

    public Text textBoom;
    public Text textBang;
    public Text textMiss;
    public Text textGood;
    public Text textHeadShot;
    public Text textCombo;
    public Text textHit;

    /// <summary>
    /// A missing template turns the call into a silent no-op, and every Play method uses the same
    /// guard.
    /// </summary>
    public void PlayBoomEffect(Vector3 hitPos)
    {
        if (textBoom != null)
        {
            StartCoroutine(RunEffect(textBoom, hitPos));
        }
    }

    public void PlayBangEffect(Vector3 hitPos)
    {
        if (textBang != null)
        {
            StartCoroutine(RunEffect(textBang, hitPos));
        }
    }

    public void PlayMissEffect(Vector3 hitPos)
    {
        if (textMiss != null)
        {
            StartCoroutine(RunEffect(textMiss, hitPos));
        }
    }

    public void PlayGoodEffect(Vector3 hitPos)
    {
        if (textGood != null)
        {
            StartCoroutine(RunEffect(textGood, hitPos));
        }
    }

    public void PlayHeadShotEffect(Vector3 hitPos)
    {
        if (textHeadShot != null)
        {
            StartCoroutine(RunEffect(textHeadShot, hitPos));
        }
    }

    public void PlayComboEffect(Vector3 hitPos, int count)
    {
        if (textCombo != null)
        {
            // The template is edited before cloning so that the copy carries the count; for
            // example, count 5 gives COMBO x5.
            textCombo.text = string.Format("COMBO x{0}", count);
            StartCoroutine(RunEffect(textCombo, hitPos));
        }
    }

    IEnumerator RunEffect(Text text, Vector3 hitPos)
    {
        GameObject clone = Instantiate(text.gameObject);
        clone.transform.SetParent(this.transform);

        Text cloneText = clone.GetComponent<Text>();
        float moveDistance = 200;
        float time = 1f;
        float fadetime = 1f;

        cloneText.gameObject.SetActive(true);
        // Alpha is forced to 1 so the clone starts fully visible, whatever alpha the template
        // holds.
        ChangeAlpha(cloneText, 1);

        RectTransform cloneTextRt = cloneText.GetComponent<RectTransform>();
        cloneTextRt.position = Camera.main.WorldToScreenPoint(hitPos);

        cloneTextRt.localScale = Vector3.one * 0.5f;

        // The anchored Y moves to 200 as an absolute target, not 200 above the hit point. Over the
        // same second, the scale grows from 0.5 to 1.2.
        cloneTextRt.DOAnchorPosY(moveDistance, time).SetEase(Ease.OutSine);
        cloneTextRt.DOScale(1.2f, time);

        yield return new WaitForSeconds(time);
        // The fade starts only after the rise, so each clone lives for two seconds in all.
        cloneText.DOFade(0, fadetime);

        yield return new WaitForSeconds(fadetime);
        Destroy(clone);
    }

    public void ChangeAlpha(Text text, float alpha)
    {
        Color color = text.color;
        color.a = alpha;
        text.color = color;
    }

    public void PlayHitPointEffect(Vector3 hitPos, int point)
    {
        if (textHit != null)
        {
            textHit.text = point.ToString();
            StartCoroutine(RunHitEffect(textHit, hitPos));
        }
    }

    IEnumerator RunHitEffect(Text text, Vector3 hitPos)
    {
        GameObject clone = Instantiate(text.gameObject);
        clone.transform.SetParent(this.transform);

        Text cloneText = clone.GetComponent<Text>();

        cloneText.gameObject.SetActive(true);
        ChangeAlpha(cloneText, 1);

        RectTransform cloneTextRt = cloneText.GetComponent<RectTransform>();
        cloneTextRt.position = Camera.main.WorldToScreenPoint(hitPos);

        // Each number gets its own random start scale, drift and duration, so quick repeated hits
        // don't stack exactly. The fade runs alongside the move.
        cloneTextRt.localScale = Vector3.one * Random.Range(0.5f, 0.7f);
        float moveDistanceX = Random.Range(70f, 130f);
        float moveDistanceY = Random.Range(120f, 180f);
        float timeline = Random.Range(0.9f, 1.2f);

        cloneTextRt.DOAnchorPosX(moveDistanceX, timeline).SetEase(Ease.OutCubic);
        // OutBack overshoots the Y target slightly before settling.
        cloneTextRt.DOAnchorPosY(moveDistanceY, timeline).SetEase(Ease.OutBack);
        cloneTextRt.DOScale(Random.Range(1.7f, 2.3f), timeline);

        cloneText.DOFade(0, timeline);

        yield return new WaitForSeconds(timeline);
        Destroy(clone);
    }
}
