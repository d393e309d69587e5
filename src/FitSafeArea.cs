/*
 * Each frame checks whether Screen.safeArea changed. If the safe area is shorter than the screen,
 * it moves this RectTransform's vertical anchors onto the safe area's edges, expressed as
 * fractions of screen height.
 */
using UnityEngine;

public class FitSafeArea : MonoBehaviour
{
    /// <summary>
    /// Starts at Rect.zero, so the first Update sees a change unless the safe area is itself empty.
    /// </summary>
    Rect lastSafeArea = Rect.zero;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (lastSafeArea != Screen.safeArea)
        {
            lastSafeArea = Screen.safeArea;

            if (Screen.safeArea.height < Screen.height)
            {
                RectTransform rectTransform = GetComponent<RectTransform>();
                // Point anchors at y 0 move to yMin and those at y 1 move to yMax; stretched
                // anchors get both. For example, yMin 102 and yMax 2304 on a 2436-pixel screen
                // give 0.042 and 0.946.
                if (rectTransform.anchorMin == rectTransform.anchorMax)
                {
                    if (rectTransform.anchorMin.y == 0f)
                    {
                        rectTransform.anchorMin = GetTopAlign(rectTransform.anchorMin);
                        rectTransform.anchorMax = GetTopAlign(rectTransform.anchorMax);
                    }
                    else if (rectTransform.anchorMin.y == 1f)
                    {
                        rectTransform.anchorMin = GetBottomAlign(rectTransform.anchorMin);
                        rectTransform.anchorMax = GetBottomAlign(rectTransform.anchorMax);
                    }
                }
                else
                {
                    rectTransform.anchorMin = GetTopAlign(rectTransform.anchorMin);
                    rectTransform.anchorMax = GetBottomAlign(rectTransform.anchorMax);
                }
            }
        }
    }

    Vector2 GetTopAlign(Vector2 anchor)
    {
        anchor.y = Screen.safeArea.yMin / Screen.height;
        return anchor;
    }

    Vector2 GetBottomAlign(Vector2 anchor)
    {
        anchor.y = Screen.safeArea.yMax / Screen.height;
        return anchor;
    }
}
