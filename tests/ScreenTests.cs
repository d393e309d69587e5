/*
 * Checks screen-level behaviour: localised labels and images, the off-screen enemy indicators,
 * screen and safe-area fitting, the EasyTouch example scene and the printed gizmos. The game tests
 * launch the host and read the "screen" and "gizmos" listings or live transforms. The rest build
 * bare GameObjects with one component each (TextLocaliserUI, ImageLocaliserUI, TargetIndicator,
 * MultiLayerUI, FitSafeArea) and step the engine to run them. Indicator, Pointer, CubeAt, Label
 * and Panel at the end look up or build those objects. Coordinates assume a 720-wide screen with
 * its centre at (360, 640).
 */
using System;
using System.Linq;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J20 localisation, J22 off-screen indicators, J23 screen fit, J24 EasyTouch examples, J25 gizmos;
// the localisers', indicator's, layer mask's and safe area's rules.
public class ScreenTests : GameTest
{
    [Fact]
    public void LabelsItemsFeverAndBannerReadChineseSimplified()
    {
        Launch();
        GameManager game = GameManager.Instance;

        // The "screen" listing prints each UI element on a line indented by two spaces. The intro
        // button uses its ChineseSimplified sprite and its label the ChineseSimplified text.
        Play("screen");
        Assert.Contains("  ui TouchToPlay sprite TouchToPlay ChineseSimplified [button]", output);
        Assert.Contains("  ui Text \"点击开始\"", output);

        Play("tap Inventory", "wait 1", "screen");
        Assert.Contains("  ui ItemName \"FBI 白色\"", output);

        // Fever level 1 is shown as 33% after the localised word.
        game.UI.UpdateFeverText(1);
        Assert.Equal("狂热 33%", game.UI.feverBarText.text);
    }

    [Fact]
    public void IndicatorsSitAtTheEdgeTowardEnemiesOutOfViewAndInTheScopeCircle()
    {
        StartStage();
        // Turning left leaves Enemy02 out of view on the left: its indicator is pinned at the
        // 32-pixel margin and turned between 45 and 135 degrees.
        Play("tap Left", "wait 2");
        TargetIndicator enemy02 = Indicator("Enemy02");
        Assert.Equal(32f, enemy02.transform.position.x, 2);
        Assert.InRange(enemy02.transform.localEulerAngles.z, 45f, 135f);

        // Back in view, the indicator sits inside the margins, 33 to 687, with no rotation.
        Play("tap Right", "wait 2");
        Assert.InRange(enemy02.transform.position.x, 33f, 687f);
        Assert.Equal(0f, enemy02.transform.localEulerAngles.z, 2);

        // In the zoomed scope, an outside enemy's indicator sits on a circle of radius 720 × 0.5 ×
        // 0.7 = 252 around the centre.
        Play("tap Zoom", "wait 1");
        Vector3 fromCentre = enemy02.transform.position - new Vector3(360f, 640f, 0f);
        fromCentre.z = 0f;
        Assert.Equal(720f * 0.5f * 0.7f, fromCentre.magnitude, 1);
        Assert.True(Pointer(enemy02).enabled);
        // Only indicators on the scope circle show the arrow; Enemy01, inside the scope, shows
        // none.
        Assert.False(Pointer(Indicator("Enemy01")).enabled);
    }

    [Fact]
    public void IndicatorOfAnEnemyBehindTheCameraPointsToItsSide()
    {
        StartStage();
        Transform cam = Camera.main.transform;
        TargetIndicator enemy02 = Indicator("Enemy02");

        // Behind and to the right: the right edge, pointing right.
        Actor("Enemy02").transform.position = cam.position - cam.forward * 10f + cam.right * 3f;
        Play("wait 0.1");
        Assert.Equal(688f, enemy02.transform.position.x, 2);
        Assert.InRange(enemy02.transform.localEulerAngles.z, 225f, 315f);

        // In the scope, right behind it: on the scope circle's right half, the arrow shown.
        Play("tap Aim", "wait 1");
        Actor("Enemy02").transform.position = cam.position - cam.forward * 10f + cam.right * 0.5f;
        Play("wait 0.1");
        Assert.True(Pointer(enemy02).enabled);
        // The indicator lands on the circle's right half: x from 361 up to 360 + 252 = 612.
        Assert.InRange(enemy02.transform.position.x, 361f, 360f + 720f * 0.5f * 0.7f);
    }

    [Fact]
    public void WideScreenRunsAt720AndSafeAreaMovesTheFittedPanels()
    {
        try
        {
            // A 1080×2340 screen is scaled to 720 wide, a factor of 2/3, so it runs at 720×1560.
            // The safe area from y 120 to 2220 becomes 80 to 1480.
            Environment.SetEnvironmentVariable("GAME_SCREEN", "1080x2340");
            Environment.SetEnvironmentVariable("GAME_SAFE_AREA", "0,120,1080,2100");
            Launch();
            Play("screen");
            Assert.Contains("screen 720x1560", output);
            // GetDeviceHieght still reports the device's own 2340.
            Assert.Equal(2340f, ServiceManager.GetDeviceHieght());

            GameUI ui = GameManager.Instance.UI;
            RectTransform hud = (RectTransform)GameManager.Instance.canvasBase;
            // The HUD's anchors are the safe area's edges divided by the 1560 height, so the Pause
            // button's bottom lands on the safe top.
            Assert.Equal(new Vector2(0f, 80f / 1560f), hud.anchorMin);
            Assert.Equal(new Vector2(1f, 1480f / 1560f), hud.anchorMax);
            Assert.Equal(1480f / 1560f, ((RectTransform)hud.Find("Pause")).anchorMin.y, 4);
            // On this tall screen the canvas is matched by width.
            Assert.Equal(0f, GameObject.Find("Canvas").GetComponent<CanvasScaler>().matchWidthOrHeight);

            // The half-second touch at y 60, below the safe area, brings up the controls: the
            // bullet frame's top anchor and the lower joystick image sit at the safe bottom, 80.
            Play("tap TouchToPlay", "wait 1", "touch 360 60 0.5");
            Assert.Equal(80f / 1560f, ((RectTransform)ui.bulletFrame.transform).anchorMax.y, 4);
            Assert.Equal(80f, GameManager.Instance.gameController.imageDown.rectTransform.position.y, 2);

            // A 4:3 tablet, no wider than 720: kept as it is, its canvas matched by height.
            Engine.Reset();
            // The initialized flag and the cached deviceHeight are cleared so that the second
            // launch reads the 600×800 screen afresh.
            ServiceManager.isInitialized = false;
            typeof(ServiceManager).GetField("deviceHeight", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0f);
            Environment.SetEnvironmentVariable("GAME_SCREEN", "600x800");
            Environment.SetEnvironmentVariable("GAME_SAFE_AREA", null);
            Launch();
            Assert.Equal(800f, ServiceManager.GetDeviceHieght());
            Assert.Equal(600, Screen.width);
            Assert.Equal(1f, GameObject.Find("Canvas").GetComponent<CanvasScaler>().matchWidthOrHeight);
        }
        finally
        {
            // The screen variables and the cached height are cleared even when an assertion fails,
            // so no later test inherits this screen.
            Environment.SetEnvironmentVariable("GAME_SCREEN", null);
            Environment.SetEnvironmentVariable("GAME_SAFE_AREA", null);
            typeof(ServiceManager).GetField("deviceHeight", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0f);
        }
    }

    [Fact]
    public void ExampleSceneSelectsCubesThroughItsCamerasAndLayers()
    {
        Launch();
        // Touches in the example scene turn the picked cube red.
        Play("tap Examples", "wait 1");
        Assert.Contains("scene: EasyTouchExamples", output);

        // After the two touches on the upper row, the cube at (-2, 3) is red and the one at (0, 3)
        // is not.
        Play("touch 360 973 0.1", "touch 138 973 0.1");
        Assert.Equal(Color.red, CubeAt(-2f, 3f));
        Assert.NotEqual(Color.red, CubeAt(0f, 3f));

        Play("touch 360 640 0.1");
        Assert.NotEqual(Color.red, CubeAt(100f, 0f));
        // Cubes far off the main view, at x 100 and 200, can only be picked after their camera's
        // toggle is tapped. Tapping Camera2 again stops picks through it.
        Play("tap Camera2", "touch 360 640 0.1");
        Assert.Equal(Color.red, CubeAt(100f, 0f));
        Assert.NotEqual(Color.red, CubeAt(-2f, 3f));
        Play("tap Camera2", "touch 138 973 0.1", "touch 360 640 0.1");
        Assert.NotEqual(Color.red, CubeAt(100f, 0f));
        Assert.Equal(Color.red, CubeAt(-2f, 3f));
        Play("tap Camera3", "touch 360 800 0.1");
        Assert.Equal(Color.red, CubeAt(200f, 1.45f));

        Play("touch 360 307 0.1");
        Assert.NotEqual(Color.red, CubeAt(0f, -3f));
        // The cube at (0, -3) can only be picked once Layer9 is toggled. Tapping Layer10 twice
        // leaves its cube unpickable.
        Play("tap Layer9", "touch 360 307 0.1");
        Assert.Equal(Color.red, CubeAt(0f, -3f));
        Play("tap Layer10", "tap Layer10", "touch 582 307 0.1");
        Assert.NotEqual(Color.red, CubeAt(2f, -3f));

        // Back returns to the game at stage 00001.
        Play("tap Back", "wait 2");
        Assert.Equal("00001", GameManager.Instance.currentStage.name);
    }

    [Fact]
    public void GizmosPrintTheFlyRouteCurveAndItsHandles()
    {
        Launch();
        Play("tap Examples", "wait 1", "gizmos");

        // The route draws 20 spheres of radius 0.25. Each line joins an end point to its handle,
        // with coordinates printed to two decimals.
        Assert.Equal(20, output.Count(line => line.StartsWith("  gizmo sphere")));
        Assert.Contains("  gizmo sphere (-6.00, 2.00, 8.00) 0.25", output);
        Assert.Contains("  gizmo sphere (0.00, 5.00, 8.00) 0.25", output);
        Assert.Contains("  gizmo line (-6.00, 2.00, 8.00) (-3.00, 6.00, 8.00)", output);
        Assert.Contains("  gizmo line (3.00, 6.00, 8.00) (6.00, 2.00, 8.00)", output);
    }

    [Fact]
    public void TextLocaliserTakesItsLabelsTextAsKeyUnlessOneIsSet()
    {
        // The language is set directly with no launch. Label makes a Text whose localiser key is
        // null or given.
        LocalisationSystem.language = "ChineseSimplified";
        Text own = Label("DRAG TO MOVE", null);
        Text keyed = Label("anything", "s_intro_touch");
        Text unknown = Label("NO SUCH TEXT", null);
        Engine.Step();

        // A null key makes the label's own text the key and keeps it. An explicit key replaces the
        // text, and text with no entry is left as it is.
        Assert.Equal("拖动移动", own.text);
        Assert.Equal("DRAG TO MOVE", own.GetComponent<TextLocaliserUI>().key);
        Assert.Equal("点击开始", keyed.text);
        Assert.Equal("NO SUCH TEXT", unknown.text);

        // Enabled again after a change of language, it looks its kept key up again.
        LocalisationSystem.language = "English";
        // Switching the object off and on runs the lookup again with the kept key, so the English
        // text returns.
        own.gameObject.SetActive(false);
        own.gameObject.SetActive(true);
        Assert.Equal("DRAG TO MOVE", own.text);
    }

    [Fact]
    public void ImageLocaliserAddsANullEntryForAMissingLanguage()
    {
        // ImageLocaliserUI is given an English sprite only and looks up ChineseSimplified.
        LocalisationSystem.language = "ChineseSimplified";
        GameObject go = new GameObject("Banner", typeof(RectTransform));
        Image image = go.AddComponent<Image>();
        image.sprite = new Sprite { name = "Old" };
        ImageLocaliserUI localiser = go.AddComponent<ImageLocaliserUI>();
        localiser.datas.Add("English", new Sprite { name = "English" });
        Engine.Step();

        // The missing language is added to datas with a null sprite, and that null replaces the
        // image's old sprite.
        Assert.True(localiser.datas.ContainsKey("ChineseSimplified"));
        Assert.Null(localiser.datas["ChineseSimplified"]);
        Assert.Null(image.sprite);
    }

    [Fact]
    public void IndicatorCountsAPointAtOrPastTheMarginAsOffScreen()
    {
        // A bare main camera and an indicator with a 64×64 pointer are enough here; the host is
        // not launched.
        Camera cam = new GameObject("Camera").AddComponent<Camera>();
        cam.tag = "MainCamera";
        GameObject go = new GameObject("Indicator", typeof(RectTransform));
        GameObject pointer = new GameObject("Pointer", typeof(RectTransform));
        pointer.transform.SetParent(go.transform, false);
        ((RectTransform)pointer.transform).sizeDelta = new Vector2(64f, 64f);
        Image arrow = pointer.AddComponent<Image>();
        TargetIndicator indicator = go.AddComponent<TargetIndicator>();
        GameObject target = new GameObject("Target");
        indicator.Show(target);

        // Each case puts the target 10 units along the camera ray through screen point (x, 640). A
        // point just inside the 32-pixel margin, on either side, stays where it is with no arrow.
        // A point just outside is clamped to 32 or 688, shows the arrow, and turns 90 degrees on
        // the left or 270 on the right.
        foreach ((float x, bool off, float shownAt) in new[] { (32.05f, false, 32.05f), (31.95f, true, 32f), (687.95f, false, 687.95f), (688.05f, true, 688f) })
        {
            Ray ray = cam.ScreenPointToRay(new Vector3(x, 640f, 0f));
            target.transform.position = ray.origin + ray.direction * 10f;
            Engine.Step();
            Assert.Equal(off, arrow.enabled);
            Assert.Equal(shownAt, go.transform.position.x, 1);
            Assert.Equal(off ? (x < 360f ? 90f : 270f) : 0f, go.transform.localEulerAngles.z, 1);
        }
    }

    [Fact]
    public void LayerTogglesSetAndClearOnlyTheirOwnBit()
    {
        MultiLayerUI layers = new GameObject("Layers").AddComponent<MultiLayerUI>();
        // The pickable mask starts with layers 0, 8 and 9.
        EasyTouch.Set3DPickableLayer((1 << 0) | (1 << 8) | (1 << 9));

        // Layer1 owns bit 8, Layer2 bit 9 and Layer3 bit 10. Repeating a call changes nothing, and
        // bit 0 is never touched.
        layers.Layer1(false);
        Assert.Equal((1 << 0) | (1 << 9), (int)EasyTouch.Get3DPickableLayer());
        layers.Layer1(false);
        Assert.Equal((1 << 0) | (1 << 9), (int)EasyTouch.Get3DPickableLayer());
        layers.Layer2(false);
        layers.Layer3(true);
        Assert.Equal((1 << 0) | (1 << 10), (int)EasyTouch.Get3DPickableLayer());
        layers.Layer3(true);
        Assert.Equal((1 << 0) | (1 << 10), (int)EasyTouch.Get3DPickableLayer());
    }

    [Fact]
    public void SafeAreaMovesBottomTopAndStretchedAnchorsOnly()
    {
        RectTransform bottom = Panel(new Vector2(0.2f, 0f), new Vector2(0.2f, 0f));
        RectTransform top = Panel(new Vector2(1f, 1f), new Vector2(1f, 1f));
        RectTransform middle = Panel(new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
        RectTransform stretched = Panel(new Vector2(0.1f, 0f), new Vector2(0.9f, 1f));
        // With the full screen as the safe area, no anchor moves.
        Engine.Step();
        Assert.Equal(new Vector2(0.2f, 0f), bottom.anchorMin);
        Assert.Equal(new Vector2(0.9f, 1f), stretched.anchorMax);

        // On a 1280-high screen, a safe area from y 64 to 1216 gives 64 / 1280 = 0.05 and 1216 /
        // 1280 = 0.95. Anchors at 0 move to 0.05 and anchors at 1 move to 0.95. The middle panel
        // and all x values stay put.
        Screen.SetSafeArea(new Rect(0f, 64f, 720f, 1152f));
        Engine.Step();
        Assert.Equal(new Vector2(0.2f, 0.05f), bottom.anchorMin);
        Assert.Equal(new Vector2(0.2f, 0.05f), bottom.anchorMax);
        Assert.Equal(new Vector2(1f, 0.95f), top.anchorMin);
        Assert.Equal(new Vector2(0.5f, 0.5f), middle.anchorMax);
        Assert.Equal(new Vector2(0.1f, 0.05f), stretched.anchorMin);
        Assert.Equal(new Vector2(0.9f, 0.95f), stretched.anchorMax);

        // A safe area narrower but as tall as the screen moves nothing.
        RectTransform late = Panel(new Vector2(0f, 0f), new Vector2(0f, 0f));
        // A panel added later at (0, 0) is unmoved by a narrower but full-height safe area, so x
        // is never fitted.
        Screen.SetSafeArea(new Rect(40f, 0f, 640f, 1280f));
        Engine.Step();
        Assert.Equal(Vector2.zero, late.anchorMin);
    }

    static TargetIndicator Indicator(string enemy)
    {
        // First throws when no indicator follows an object of that name.
        return GameManager.Instance.UI.offScreenIndicatorManager.GetComponentsInChildren<TargetIndicator>().First(t => t.syncObject.name == enemy);
    }

    static Image Pointer(TargetIndicator indicator)
    {
        return indicator.transform.Find("Pointer").GetComponent<Image>();
    }

    static Color CubeAt(float x, float y)
    {
        // A cube is found by its exact position on the z = 0 plane, and its shared material's
        // colour is read.
        return UnityEngine.Object.FindObjectsOfType<MeshRenderer>().First(r => r.transform.position == new Vector3(x, y, 0f)).sharedMaterial.color;
    }

    static Text Label(string text, string key)
    {
        // The object is named after the text, so each label can be told apart.
        GameObject go = new GameObject(text, typeof(RectTransform));
        Text label = go.AddComponent<Text>();
        label.text = text;
        go.AddComponent<TextLocaliserUI>().key = key;
        return label;
    }

    static RectTransform Panel(Vector2 anchorMin, Vector2 anchorMax)
    {
        // The anchors are set before FitSafeArea is added, so the fitter starts from them.
        GameObject go = new GameObject("Panel", typeof(RectTransform));
        RectTransform rt = (RectTransform)go.transform;
        rt.anchorMin = anchorMin;
        rt.anchorMax = anchorMax;
        go.AddComponent<FitSafeArea>();
        return rt;
    }
}
