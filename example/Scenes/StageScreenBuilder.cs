using UnityEngine;
using UnityEngine.UI;

// The stage scene's localisers (texts by key or by their own text, the touch banner's sprite per
// language), the panels fitted to the safe area, and the button to the EasyTouch examples.
public static class StageScreenBuilder
{
    public static void Create(GameUI ui, Transform canvas, Transform hud)
    {
        TextLocaliserUI touch = ui.touchToplay.transform.Find("Text").gameObject.AddComponent<TextLocaliserUI>();
        touch.key = "s_intro_touch";
        ui.dragToMove.AddComponent<TextLocaliserUI>();
        ui.feverTimeText.AddComponent<TextLocaliserUI>();
        ImageLocaliserUI banner = ui.touchToplay.AddComponent<ImageLocaliserUI>();
        foreach (string language in new[] { "English", "ChineseSimplified" })
        {
            banner.datas.Add(language, Build.Sprite("TouchToPlay " + language));
        }

        // The HUD stretches over the screen; the pause button keeps to the top right, the bullets
        // to the bottom right.
        Fit(hud, Vector2.zero, Vector2.one);
        Fit(hud.Find("Pause"), Vector2.one, Vector2.one).gameObject.AddComponent<FitSafeArea>();
        Fit(ui.bulletFrame.transform, Vector2.right, Vector2.right).gameObject.AddComponent<FitSafeArea>();

        EasyTouchExampleBuilder.EntryButton(canvas, new Vector2(-310f, 420f));
    }

    static RectTransform Fit(Transform t, Vector2 anchorMin, Vector2 anchorMax)
    {
        RectTransform rt = (RectTransform)t;
        rt.anchorMin = anchorMin;
        rt.anchorMax = anchorMax;
        return rt;
    }
}
