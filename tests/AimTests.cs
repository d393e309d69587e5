/*
 * Plays a stage through the test host and checks J4's aim and zoom: the field of view set by the
 * scope and zoom buttons, the pinch rubber band, aim turned by swipes, side buttons and
 * screen-edge bands, and the aim limits. Each test starts a stage with the GameTest helpers and
 * drives it with Play commands, or with raw EasyTouch finger calls and Engine.Run. It then reads
 * the main camera's field of view and forward vector, the controller's rotation and the state of
 * the UI. Yaw and Pitch are derived from the camera's forward vector, so every aim assertion
 * compares angles in degrees.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J4 aim and zoom; the zoom steps, pinch rubber band, edge bands and aim limits it rests on.
public class AimTests : GameTest
{
    static Camera Cam => Camera.main;
    /// <summary>
    /// Heading in degrees about the vertical axis, from Atan2(x, z) of the forward vector: looking
    /// down +z gives 0 and turning toward +x is positive, so a forward of (1, 0, 1) normalized
    /// gives 45.
    /// </summary>
    static float Yaw => Mathf.Atan2(Cam.transform.forward.x, Cam.transform.forward.z) * Mathf.Rad2Deg;
    /// <summary>
    /// Elevation in degrees from Asin of the forward vector's y, positive when looking up; a
    /// transform's forward is unit length, so Asin stays in range.
    /// </summary>
    static float Pitch => Mathf.Asin(Cam.transform.forward.y) * Mathf.Rad2Deg;
    static GameController Controller => GameManager.Instance.gameController;

    /// <summary>
    /// Reads a button's caption from the Text component on its child named Text; it throws if the
    /// button or that child is missing.
    /// </summary>
    static string Label(string button)
    {
        return GameObject.Find(button).transform.Find("Text").GetComponent<Text>().text;
    }

    [Fact]
    public void AimZoomsInWithTheScopeOutComesBackSwipesAimAndSideButtonsTurn()
    {
        StartStage();
        ScopeActionBase scope = Controller.scopeActionManager.listScopeActions[WeaponManager.Instance.WeaponData.scopeIndex];

        // After the tap alone, the zoom is still under way, so the field of view lies strictly
        // between the default 60 and the scope's 15.
        Play("tap Aim");
        Assert.InRange(Cam.fieldOfView, 15.5f, 59.5f);
        Play("wait 1");
        // One second later the zoom has settled at 15; the scope and the Out button show, the Aim
        // button is hidden, and both aim sounds have been printed.
        Assert.Equal(15f, Cam.fieldOfView, 2);
        Assert.True(scope.gameObject.activeSelf);
        Assert.True(Controller.buttonOut.activeSelf);
        Assert.False(Controller.buttonAim.GetComponent<ETCButton>().visible);
        Assert.True(Controller.targetProgress.activeSelf);
        Assert.True(Printed("sound: SVD Aimin") && Printed("sound: SVD Zoomin"));

        Play("tap Out", "wait 1");
        Assert.Equal(60f, Cam.fieldOfView, 2);
        Assert.False(scope.gameObject.activeSelf);
        Assert.True(Controller.buttonAim.GetComponent<ETCButton>().visible);

        float pitch = Pitch;
        // Each swipe unit turns the aim by Deg2Rad * 3 degrees, so 100 units give about 5.24
        // degrees of yaw, and then the same of pitch above the starting pitch.
        Play("swipe 100 0", "swipe 0 100");
        Assert.Equal(100f * Mathf.Deg2Rad * 3f, Yaw, 1);
        Assert.Equal(pitch + 100f * Mathf.Deg2Rad * 3f, Pitch, 1);

        // The side turn takes between 0.9 and 1.5 seconds: after 0.9 the controller is between 80
        // and 90 degrees, and after 1.5 in all it sits at 90; Right brings it back, with
        // DeltaAngle mapping 360 to 0.
        Play("tap Left", "wait 0.9");
        Assert.InRange(Controller.transform.eulerAngles.y, 80f, 90f);
        Play("wait 0.6");
        Assert.Equal(90f, Controller.transform.eulerAngles.y, 1);
        Play("tap Right", "wait 1.5");
        Assert.Equal(0f, Mathf.DeltaAngle(0f, Controller.transform.eulerAngles.y), 1);
    }

    // Zoomed out and in again before the close has run its second: each weapon's scope stays open
    // (the minigun aims at the first touch).
    [Theory]
    [InlineData("Rifle")]
    [InlineData("Pistol")]
    [InlineData("Rocket Launcher")]
    [InlineData("Minigun")]
    public void ScopeReopenedWhileClosingStaysOpen(string weapon)
    {
        LaunchAt(1, weapon);
        Play("tap TouchToPlay", "wait 1");
        if (!Controller.scopeActionManager.IsAim) Play("tap Aim");
        Play("wait 1.5", "tap Zoom", "wait 0.3", "tap Zoom", "wait 2");
        ScopeActionBase scope = Controller.scopeActionManager.listScopeActions[WeaponManager.Instance.WeaponData.scopeIndex];

        // The scope must end open, with its inner Scope child active and centred at anchored
        // position zero.
        Assert.True(Controller.scopeActionManager.IsAim);
        Assert.True(scope.gameObject.activeSelf);
        Assert.True(scope.transform.Find("Scope").gameObject.activeSelf);
        Assert.Equal(Vector2.zero, scope.transform.Find("Scope").GetComponent<RectTransform>().anchoredPosition);
    }

    [Fact]
    public void ZoomStepsThroughTheWeaponsLevelsAndWrapsBackOut()
    {
        StartStage();
        GameControlZoom zoom = Controller.GetComponent<GameControlZoom>();

        // Zoom steps from no zoom (index -1) to index 0 at 15 degrees, then to index 1 at 8; a
        // third tap wraps back to -1 at 60 with sniper mode and aim off. The captions follow as
        // X2, X3, then X1, and ZoomOut reads OUT while zoomed and ZOOM when not.
        Play("tap Zoom", "wait 1");
        Assert.Equal(0, zoom.ZoomIndex);
        Assert.Equal(15f, Cam.fieldOfView, 2);
        Assert.Equal("ZOOM\nX2", Label("Zoom"));
        Assert.Equal("OUT", Label("ZoomOut"));

        Play("tap Zoom", "wait 1");
        Assert.Equal(1, zoom.ZoomIndex);
        Assert.Equal(8f, Cam.fieldOfView, 2);
        Assert.Equal("ZOOM\nX3", Label("Zoom"));

        Play("tap Zoom", "wait 1");
        Assert.Equal(-1, zoom.ZoomIndex);
        Assert.Equal(60f, Cam.fieldOfView, 2);
        Assert.Equal(GameController.SniperMode.SNIPER_MODE_NONE, Controller.DSniperMode);
        Assert.False(Controller.scopeActionManager.IsAim);
        Assert.Equal("ZOOM\nX1", Label("Zoom"));
        Assert.Equal("ZOOM", Label("ZoomOut"));
    }

    [Fact]
    public void PinchOutResistsPastTheRangeStopsAtTheSpareAndSpringsBack()
    {
        StartStage();

        // A pinch of -200 widens the view past 60 but is held below 64, and 0.3 s later the view
        // has sprung back to 60.
        Play("pinch -200");
        Assert.InRange(Cam.fieldOfView, 60.5f, 63.9f);
        Play("wait 0.3");
        Assert.Equal(60f, Cam.fieldOfView, 2);

        GameControlFov fov = Controller.GetComponent<GameControlFov>();
        // Called directly, a pinch of -1 at 64 widens the view by only 0.6 and at 75 does not
        // widen it at all, while +1 narrows it by the full 1, to 74.
        Cam.fieldOfView = 64f;
        fov.PinchIncreaseFov(-1f);
        Assert.Equal(64.6f, Cam.fieldOfView, 3);
        Cam.fieldOfView = 75f;
        fov.PinchIncreaseFov(-1f);
        Assert.Equal(75f, Cam.fieldOfView, 3);
        fov.PinchIncreaseFov(1f);
        Assert.Equal(74f, Cam.fieldOfView, 3);
    }

    [Fact]
    public void EdgeBandsTurnTheAimLeftFirstWithOneArrowAndLiftTheBottomArrow()
    {
        StartStage();
        GameController c = Controller;
        float pitch = Pitch;

        // The top left corner lies in the left and the top band: the left one wins.
        EasyTouch.FingerDown(0, new Vector2(20f, 1260f));
        // Held for one second in the top-left corner of the default 720 x 1280 screen, the touch
        // turns yaw left by 180 * Deg2Rad * 3, about 9.42 degrees. Pitch stays put, and only the
        // left arrow is fully shown.
        Engine.Run(1f);
        Assert.Equal(-180f * Mathf.Deg2Rad * 3f, Yaw, 0.2f);
        Assert.Equal(pitch, Pitch, 2);
        Assert.Equal(1f, c.imageLeft.color.a, 2);
        Assert.Equal(0f, c.imageUp.color.a, 2);
        EasyTouch.FingerUp(0);
        // 0.6 s after the finger is lifted, the left arrow has faded to zero.
        Engine.Run(0.6f);
        Assert.Equal(0f, c.imageLeft.color.a, 2);

        // A safe area from y 80 to 1240 moves the bottom arrow up to 80. A 0.6 s touch near the
        // bottom then lowers pitch by 0.6 * 180 * Deg2Rad * 3, about 5.65 degrees, without showing
        // the right arrow.
        Screen.SetSafeArea(new Rect(0f, 80f, 720f, 1160f));
        Play("touch 360 100 0.6");
        Assert.Equal(80f, c.imageDown.rectTransform.position.y, 2);
        Assert.Equal(pitch - 0.6f * 180f * Mathf.Deg2Rad * 3f, Pitch, 0.2f);
        Assert.Equal(0f, c.imageRight.color.a, 2);
    }

    [Fact]
    public void AimStopsAtTheControllersAngleLimits()
    {
        StartStage();
        float pitch = Pitch;

        // Swipes far past the limits stop yaw at aimingAngleVerticalMax and pitch at
        // aimingAngleHorizontalMax above the start; large negative swipes stop at the negated Min
        // fields.
        Play("swipe 5000 0", "swipe 0 5000");
        Assert.Equal(Controller.aimingAngleVerticalMax, Yaw, 1);
        Assert.Equal(pitch + Controller.aimingAngleHorizontalMax, Pitch, 1);

        Play("swipe -20000 -20000");
        Assert.Equal(-Controller.aimingAngleVerticalMin, Yaw, 1);
        Assert.Equal(pitch - Controller.aimingAngleHorizontalMin, Pitch, 1);
    }
}
