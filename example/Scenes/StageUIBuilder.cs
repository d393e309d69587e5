/*
 * Builds the stage scene's UI on a new canvas and wires each widget into GameUI, GameController,
 * GameManager and their parts. Create runs top to bottom: the scopes first, then the safe-area HUD
 * with its top bar, intro, play, control, panel and prefab sections. StageScreenBuilder runs last
 * and finds widgets by the names and fields set here. Create reads manager.gameController, so the
 * world builder must run first, as both scene builders that call it do. Each private helper builds
 * one widget tree, hides what starts off and returns the tree.
 */
using Coffee.UIEffects;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Video;

// The stage scene's UI: the canvas with the GameUI widgets, the controls of GameUIAnchor, the
// scopes, the target gauge, the test panel, and the scene syncer's wanted poster.
public static class StageUIBuilder
{
    /// <summary>
    /// Each read makes a new 720 by 1280 vector, the full-screen size given to the HUD layers and
    /// cover images.
    /// </summary>
    static Vector2 Full => new Vector2(720f, 1280f);

    public static void Create(GameManager manager)
    {
        // GameUI hangs under the GameManager's object, not under the canvas.
        GameUI ui = Build.Obj<GameUI>("GameUI", manager.transform);
        // The controller comes from StageWorldBuilder.Create; Scopes, Controls and the edges below
        // all write into it.
        GameController controller = manager.gameController;
        Transform canvas = Build.Canvas("Canvas").transform;
        ui.canvas = canvas;
        manager.sceneSyncer = SceneSyncer();

        // The scopes are built before the HUD, so they are earlier children of the canvas and draw
        // beneath it.
        controller.scopeActionManager = Scopes(canvas);
        Transform hud = Build.UI<CanvasGroup>("CanvasBase", canvas, default(Vector2), Full).transform;
        // Only the HUD gets FitSafeArea; AlwaysVisible is a sibling on the canvas and isn't
        // fitted.
        hud.gameObject.AddComponent<FitSafeArea>();
        manager.canvasBase = hud;
        manager.allwaysVisible = Build.UI("AlwaysVisible", canvas, default(Vector2), Full).transform;

        // Top bar: health, gold, stage, clear bar, pause.
        ui.hpBars = Build.UI("HPBars", hud, default(Vector2), Full).transform;
        ui.hpUI = Build.Image("HP", hud, new Vector2(-230f, 590f), new Vector2(200f, 30f));
        ui.goldText = Build.Text("Gold", hud, "0", new Vector2(230f, 590f));
        // StageScreenBuilder finds this button by the name "Pause" to re-anchor it top right, so
        // the name must stay.
        Build.Button("Pause", hud, ui.OnClickPaused, new Vector2(310f, 500f));
        StageInfo info = Build.UI<StageInfo>("StageInfo", hud, new Vector2(0f, 590f));
        info.text = Build.Text("StageText", info.transform, "STAGE 1");
        ui.stageInfo = info;
        // The bar's slider and percent text are its own children.
        ClearBar clear = Build.UI<ClearBar>("ClearBar", hud, new Vector2(0f, 530f), new Vector2(400f, 40f));
        clear.slider = Build.Slider("ClearSlider", clear.transform);
        clear.text = Build.Text("ClearPercent", clear.transform, "0%");
        ui.clearBar = clear;

        // Intro: stage steps, touch to play, inventory, bonus weapon.
        ui.stageStep = Steps(hud);
        // StageScreenBuilder reads ui.touchToplay and looks under it for a child named "Text" to
        // localise, so both must exist by then.
        ui.touchToplay = Build.Labelled(Build.EtcButton("TouchToPlay", hud), "TOUCH TO PLAY").gameObject;
        ((RectTransform)ui.touchToplay.transform).sizeDelta = new Vector2(720f, 600f);
        ui.inventoryButton = Build.Button("Inventory", hud, ui.OnClickInventory, new Vector2(-280f, -420f)).gameObject;
        ui.inventoryUI = Inventory(hud);
        // The UIEffect added here is what ui.minigunButton holds, not the Button.
        ui.minigunButton = Build.Button("Minigun", hud, ui.OnClickUseMinigun, new Vector2(280f, -420f)).gameObject.AddComponent<UIEffect>();
        // Hidden returns the same object, so the cross ad is stored already switched off, with its
        // VideoPlayer as a child.
        ui.crossAd = Hidden(Build.Button("CrossAd", hud, null, new Vector2(280f, 300f)).gameObject);
        Build.Obj<VideoPlayer>("CrossAdVideo", ui.crossAd.transform);

        // Play: bullets, fever, VIP marker, head shot banner, hints.
        Image bullets = Build.Image("Bullets", hud, new Vector2(260f, -560f), new Vector2(160f, 60f));
        // StageScreenBuilder re-anchors bulletFrame bottom right; the infinity image starts off,
        // so the count shows.
        ui.bulletFrame = bullets.gameObject;
        ui.bulletText = Build.Text("BulletCount", bullets.transform, "0");
        ui.bulletInfinity = Build.Image("BulletInfinity", bullets.transform);
        ui.bulletInfinity.gameObject.SetActive(false);
        // The fever bar's text and slider are its children but are stored apart in feverBarText
        // and feverBarSlider.
        Image fever = Build.Image("FeverBar", hud, new Vector2(0f, 470f), new Vector2(300f, 30f));
        ui.feverBar = fever.gameObject;
        ui.feverBarText = Build.Text("FeverText", fever.transform, "FEVER 0%");
        ui.feverBarSlider = Build.Slider("FeverSlider", fever.transform);
        ui.feverTimeText = Build.Text("FeverTime", hud, "FEVER TIME", new Vector2(0f, 400f)).gameObject;
        ui.vipPopup = Build.Image("VIPMarker", hud).gameObject;
        // An Image's transform is a RectTransform, so the cast holds; the banner starts hidden.
        ui.headShotRT = (RectTransform)Hidden(Build.Image("HeadShot", hud, new Vector2(0f, 250f), new Vector2(400f, 120f)).gameObject).transform;
        ui.dragToMove = Build.Text("DragToMove", hud, "DRAG TO MOVE", new Vector2(0f, -300f)).gameObject;
        ui.adIsNotReady = Build.Text("AdIsNotReady", hud, "AD IS NOT READY", new Vector2(0f, -200f));
        ui.adIsNotReady.gameObject.SetActive(false);
        ui.missionSignUI = Build.UI<MissionSignUI>("MissionSign", hud, new Vector2(0f, 200f));
        ui.missionSignUI.gameObject.AddComponent<Image>();
        ui.hitEffectTextUI = HitTexts(hud);
        // Full-size, so the indicator manager spans the whole HUD; its indicator prefab is built
        // under Build.Prefabs.
        OffScreenIndicatorManager indicators = Build.UI<OffScreenIndicatorManager>("Indicators", hud, default(Vector2), Full);
        indicators.prefab = Indicator();
        ui.offScreenIndicatorManager = indicators;

        // Controls, gauges and edges of the controller.
        ui.inputUI = Controls(hud, controller);
        // This must follow Controls, which sets controller.buttonAim; placed earlier, it would
        // copy whatever the controller held before.
        ui.aimButton = controller.buttonAim;
        // The gauges are built inside GameUIAnchor and so sit within the input UI.
        controller.targetProgress = Gauges(ui.inputUI);
        // The edges are fully transparent 60 by 60 images, left and right at x ±330, up at y 420
        // and down at y -580.
        controller.imageLeft = Edge("EdgeLeft", hud, new Vector2(-330f, 0f));
        controller.imageRight = Edge("EdgeRight", hud, new Vector2(330f, 0f));
        controller.imageUp = Edge("EdgeUp", hud, new Vector2(0f, 420f));
        controller.imageDown = Edge("EdgeDown", hud, new Vector2(0f, -580f));

        // Panels over the play: pause, result, test.
        GameObject pause = Build.Image("PausePanel", hud, default(Vector2), Full).gameObject;
        // Resume and the HUD's Pause button share the one handler, OnClickPaused.
        Build.Button("Resume", pause.transform, ui.OnClickPaused);
        ui.pause = Hidden(pause);
        ui.resultUI = Result(hud);
        // The test frame goes on the canvas, not the HUD, and gets the HUD as objectUI, so it sits
        // outside the object it is handed.
        ui.testFrame = TestPanel(canvas, hud.gameObject);

        // Prefabs the UI instantiates.
        ui.hpBarPrefab = Build.Slider("HPBar", Build.Prefabs, 1f).gameObject;
        // The box bar's Slider starts at value 1, like the HP bar template above it.
        HPBoxBarUI boxBar = Build.UI<HPBoxBarUI>("HPBoxBar", Build.Prefabs, default(Vector2), new Vector2(200f, 30f));
        boxBar.slider = boxBar.gameObject.AddComponent<Slider>();
        boxBar.slider.value = 1f;
        ui.hpboxBarPrefab = boxBar.gameObject;
        PopupDamageUI popup = Build.UI<PopupDamageUI>("DamagePopup", Build.Prefabs);
        popup.text = popup.gameObject.AddComponent<Text>();
        ui.popupDamageUI = popup.gameObject;
        GetCoins coins = Build.UI<GetCoins>("Coins", Build.Prefabs, default(Vector2), new Vector2(60f, 60f));
        coins.gameObject.AddComponent<Image>();
        ui.getCoinsPrefab = coins.gameObject;
        // This runs last because it reads touchToplay, dragToMove, feverTimeText, bulletFrame and
        // the HUD's Pause child built above.
        StageScreenBuilder.Create(ui, canvas, hud);
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static Image Edge(string name, Transform parent, Vector2 position)
    {
        Image image = Build.Image(name, parent, position, new Vector2(60f, 60f));
        // Alpha 0 leaves the edge invisible while it stays active.
        image.color = new Color(1f, 1f, 1f, 0f);
        return image;
    }

    // StageStep with five StageStepFill markers, each with its check, boss, current, rifle and
    // roulette marks.
    static StageStep Steps(Transform parent)
    {
        StageStep step = Build.UI<StageStep>("StageStep", parent, new Vector2(0f, 450f), new Vector2(600f, 80f));
        // Five markers at x = -240 + 120i, that is -240, -120, 0, 120 and 240, each 80 wide with
        // 40 between them.
        step.fills = new StageStepFill[5];
        for (int i = 0; i < step.fills.Length; i++)
        {
            StageStepFill fill = Build.UI<StageStepFill>("Step" + (i + 1), step.transform, new Vector2(-240f + 120f * i, 0f), new Vector2(80f, 80f));
            fill.gameObject.AddComponent<Image>();
            foreach (string mark in new[] { "check", "boss", "current", "rifle", "roulette" })
            {
                // Each mark image goes into the field named mark + "T", such as checkT, through
                // Build.Set by string, so those StageStepFill fields must keep these names.
                Build.Set(fill, mark + "T", Build.Image(Build.Capitalised(mark) + "Mark", fill.transform).gameObject);
            }
            step.fills[i] = fill;
        }
        return step;
    }

    // GameUIAnchor (the input UI) with the zoom, turn and ETC buttons the controller uses.
    static Transform Controls(Transform parent, GameController controller)
    {
        GameUIAnchor anchor = Build.UI<GameUIAnchor>("GameUIAnchor", parent, default(Vector2), Full);
        Transform t = anchor.transform;
        anchor.gameController = controller;
        // Both components are looked up on the controller's own object, and a missing one leaves
        // its field null.
        anchor.gameControlShot = controller.GetComponent<GameControlShot>();
        anchor.gameControlZoom = controller.GetComponent<GameControlZoom>();
        anchor.zoomButton = Build.Labelled(Build.Button("Zoom", t, null), "ZOOM", new Vector2(-290f, -250f));
        anchor.outButton = Build.Labelled(Build.Button("ZoomOut", t, null), "OUT", new Vector2(-290f, -360f));
        anchor.buttonLeft = Build.Button("Left", t, null, new Vector2(-310f, 0f));
        anchor.buttonRight = Build.Button("Right", t, null, new Vector2(310f, 0f));
        // EtcButton takes no position, so the three ETC buttons are placed through localPosition
        // below.
        anchor.etcButtonAim = Build.Labelled(Build.EtcButton("Aim", t), "AIM", name: "AimText");
        anchor.etcButtonFire = Build.EtcButton("Fire", t);
        anchor.etcButtonOut = Build.Labelled(Build.EtcButton("Out", t), "OUT", name: "OutText");
        anchor.etcButtonAim.transform.localPosition = new Vector3(240f, -380f, 0f);
        anchor.etcButtonFire.transform.localPosition = new Vector3(240f, -250f, 0f);
        // Out shares Aim's spot at 240, -380 and starts hidden.
        anchor.etcButtonOut.transform.localPosition = new Vector3(240f, -380f, 0f);
        controller.buttonAim = anchor.etcButtonAim.gameObject;
        controller.buttonShot = anchor.etcButtonFire.gameObject;
        controller.buttonOut = Hidden(anchor.etcButtonOut.gameObject);
        return t;
    }

    // TargetProgress with its target and reload gauges, off until the player aims.
    static GameObject Gauges(Transform parent)
    {
        // At 200 by 200, it is the same size as each gauge image stacked on it.
        TargetProgress progress = Build.UI<TargetProgress>("TargetProgress", parent, default(Vector2), new Vector2(200f, 200f));
        // These strings must match TargetProgress's field names because Build.Set assigns by name;
        // each gauge starts empty at fillAmount 0 and switched off.
        foreach (string gauge in new[] { "gaugeTarget", "gaugeTargetHead", "gaugeReload", "gaugeReloadHead" })
        {
            Image image = Build.Image(Build.Capitalised(gauge), progress.transform, default(Vector2), new Vector2(200f, 200f));
            image.fillAmount = 0f;
            Build.Set(progress, gauge, image);
            image.gameObject.SetActive(false);
        }
        progress.targetInColor = Color.red;
        progress.targetOutColor = Color.white;
        return Hidden(progress.gameObject);
    }

    // The scope overlays, in the order of WeaponData.scopeIndex: OutBack, 01, 02, 03, 13.
    static ScopeActionManager Scopes(Transform parent)
    {
        ScopeActionManager manager = Build.UI<ScopeActionManager>("Scopes", parent, default(Vector2), Full);
        manager.listScopeActions.Add(Scope<ScopeActionOutBack>(manager.transform, "alphaBack", "scopeUnmask", "scopeEffect", "scope"));
        manager.listScopeActions.Add(Scope<ScopeAction01>(manager.transform, "scope", "fade"));
        manager.listScopeActions.Add(Scope<ScopeAction02>(manager.transform, "alphaBack", "scope", "fade"));
        manager.listScopeActions.Add(Scope<ScopeAction03>(manager.transform, "alphaBack", "scope", "fade"));
        manager.listScopeActions.Add(Scope<ScopeAction13>(manager.transform, "alphaBack", "scope", "scopeFinal"));
        return manager;
    }

    static T Scope<T>(Transform parent, params string[] images) where T : ScopeActionBase
    {
        // The overlay's object is named after its type, for example ScopeAction02.
        T scope = Build.UI<T>(typeof(T).Name, parent, default(Vector2), Full);
        foreach (string field in images)
        {
            // fade and alphaBack are full-screen black covers; the other images are 1000 square,
            // wider than the 720-wide layout.
            bool cover = field == "fade" || field == "alphaBack";
            Image image = Build.Image(Build.Capitalised(field), scope.transform, default(Vector2), cover ? Full : new Vector2(1000f, 1000f));
            if (cover) image.color = Color.black;
            Build.Set(scope, field, image);
        }
        // Every overlay starts off.
        Hidden(scope.gameObject);
        return scope;
    }

    // The off-screen indicator: a marker that follows its target, with the arrow as `Pointer`.
    static GameObject Indicator()
    {
        TargetIndicatorRadial indicator = Build.UI<TargetIndicatorRadial>("Indicator", Build.Prefabs, default(Vector2), new Vector2(64f, 64f));
        Build.Image("Pointer", indicator.transform, default(Vector2), new Vector2(64f, 64f));
        return indicator.gameObject;
    }

    // HitEffectText with its hidden template texts.
    static HitEffectText HitTexts(Transform parent)
    {
        HitEffectText hit = Build.UI<HitEffectText>("HitEffectText", parent, default(Vector2), Full);
        string[] fields = { "textBoom", "textBang", "textMiss", "textGood", "textHeadShot", "textCombo", "textHit" };
        string[] labels = { "BOOM!", "BANG!", "MISS", "GOOD", "HEADSHOT", "COMBO", "0" };
        // fields and labels are parallel arrays, and the loop runs to fields.Length, so a shorter
        // labels array would throw.
        for (int i = 0; i < fields.Length; i++)
        {
            // Substring(4) drops "text", so textBoom becomes BoomText.
            Text text = Build.Text(fields[i].Substring(4) + "Text", hit.transform, labels[i]);
            Build.Set(hit, fields[i], text);
            text.gameObject.SetActive(false);
        }
        return hit;
    }

    // InventoryUI: tabs, the InvenItems of one tab, Previous/Next through the tabs, and Close.
    static InventoryUI Inventory(Transform parent)
    {
        // The panel is 680 by 800, sits 150 below centre and starts hidden.
        InventoryUI inventory = Build.UI<InventoryUI>("InventoryPanel", parent, new Vector2(0f, -150f), new Vector2(680f, 800f));
        inventory.gameObject.AddComponent<Image>();
        Transform t = inventory.transform;
        Build.Button("Skins", t, inventory.OnClickSkin, new Vector2(-220f, 350f));
        Build.Button("Dances", t, inventory.OnClickDance, new Vector2(0f, 350f));
        Build.Button("Weapons", t, inventory.OnClickWeapon, new Vector2(220f, 350f));
        inventory.content = Build.UI("Content", t, default(Vector2), new Vector2(640f, 560f)).transform;
        Build.Button("Previous", t, inventory.OnClickPrevious, new Vector2(-280f, -340f));
        Build.Button("Next", t, inventory.OnClickNext, new Vector2(280f, -340f));
        Build.Button("Close", t, inventory.OnClickClose, new Vector2(0f, -340f));

        // The button is built with no handler, then a persistent listener to InvenItem.OnClick is
        // added; UnityEventTools stores it with the object, so it stays on the template.
        InvenItem item = Build.Button("InvenItem", Build.Prefabs, null).gameObject.AddComponent<InvenItem>();
        UnityEventTools.AddPersistentListener(item.GetComponent<Button>().onClick, item.OnClick);
        item.image = Build.Image("ItemImage", item.transform);
        item.image.gameObject.AddComponent<UIEffect>();
        item.text = Build.Text("ItemName", item.transform);
        item.select = Build.Image("Selected", item.transform).gameObject;
        item.disable = Build.Image("Disabled", item.transform).gameObject;
        item.itemlock = Build.Image("Lock", item.transform).gameObject;
        item.tiers = Build.UI("Tiers", item.transform).transform;
        // Tier1 to Tier3 all start hidden.
        for (int i = 1; i <= 3; i++) Hidden(Build.Image("Tier" + i, item.tiers).gameObject);
        inventory.invenItemPrefab = item.gameObject;

        Hidden(inventory.gameObject);
        return inventory;
    }

    // ResultUI: the success panel with the gold and Next, the fail panel with Replay, the unlock gauge.
    static ResultUI Result(Transform parent)
    {
        ResultUI result = Build.UI<ResultUI>("Result", parent, default(Vector2), Full);
        Transform t = result.transform;
        // Both panels sit at y 400, and their buttons at y -800 relative to each panel land at
        // -400 in Result's space.
        result.success = Build.Image("Success", t, new Vector2(0f, 400f)).gameObject;
        result.failed = Build.Image("Failed", t, new Vector2(0f, 400f)).gameObject;
        result.goldText = Build.Text("ResultGold", result.success.transform, "0", new Vector2(0f, -140f));
        Build.Button("Next", result.success.transform, result.OnClickNext, new Vector2(0f, -800f));
        Build.Button("Replay", result.failed.transform, result.OnClickReplay, new Vector2(0f, -800f));

        // The unlock view is hidden on its own, inside a Result that is hidden as well.
        UnlockItemUI unlock = Build.UI<UnlockItemUI>("UnlockItem", t, default(Vector2), new Vector2(300f, 300f));
        unlock.back = Build.Image("UnlockBack", unlock.transform);
        unlock.fill = Build.Image("UnlockFill", unlock.transform);
        unlock.fill.gameObject.AddComponent<UIEffect>();
        unlock.percentText = Build.Text("UnlockPercent", unlock.transform, "0%");
        unlock.getButton = Build.Button("GetItem", unlock.transform, unlock.OnClickGet, new Vector2(0f, -200f)).gameObject;
        // Taking .gameObject after AddComponent stores the object that carries the
        // UIParticleSystem.
        unlock.fxAura = Build.Image("FxAura", unlock.transform).gameObject.AddComponent<UIParticleSystem>().gameObject;
        unlock.fxStar = Build.Image("FxStar", unlock.transform).gameObject.AddComponent<UIParticleSystem>().gameObject;
        result.unlockItemUI = unlock;
        Hidden(unlock.gameObject);

        Hidden(result.gameObject);
        return result;
    }

    // TestFrame: the Test button, the hidden test panel and the test popup.
    static TestFrame TestPanel(Transform parent, GameObject ui)
    {
        TestFrame test = Build.UI<TestFrame>("TestFrame", parent, default(Vector2), Full);
        Transform t = test.transform;
        Build.Button("Test", t, test.OnClickButtonTest, new Vector2(-310f, 500f));
        GameObject panel = Build.Image("TestPanel", t, default(Vector2), new Vector2(500f, 600f)).gameObject;
        Build.Button("ResetStage", panel.transform, test.OnClickButtonResetStage, new Vector2(0f, 200f));
        Build.Button("AddGold", panel.transform, test.OnClickButtonPlus100Gold, new Vector2(0f, 80f));
        // The lambdas ignore the toggle's value and call the handlers with no argument; both
        // toggles start on.
        test.toggleAd = Build.Labelled(Build.Toggle("AdToggle", panel.transform, isOn => test.OnToggleAdOnOff(), true), "AD");
        test.toggleUi = Build.Labelled(Build.Toggle("UIToggle", panel.transform, isOn => test.OnToggleUiOnOff(), true), "UI");
        test.toggleAd.transform.localPosition = new Vector3(0f, -40f, 0f);
        test.toggleUi.transform.localPosition = new Vector3(0f, -160f, 0f);
        Build.Button("CloseTest", panel.transform, test.OnClickButtonClose, new Vector2(0f, -260f));
        test.testPanel = Hidden(panel);
        test.objectUI = ui;

        // The popup is a sibling of the test panel, not inside it, so hiding the panel leaves the
        // popup as it is.
        TestPopup popup = Build.UI<TestPopup>("TestPopup", t, default(Vector2), new Vector2(500f, 300f));
        popup.gameObject.AddComponent<Image>();
        popup.textPopup = Build.Text("PopupText", popup.transform, "", new Vector2(0f, 60f));
        Build.Button("PopupOkay", popup.transform, popup.OnClickButtonClose, new Vector2(0f, -80f));
        test.testPopup = popup;
        Hidden(popup.gameObject);
        return test;
    }

    // The SceneSyncer's own canvas (kept across scenes) with the wanted poster it shows while
    // the next stage loads.
    static GameObject SceneSyncer()
    {
        Canvas canvas = Build.Canvas("SceneSyncer");
        // Sorting order 10 draws this canvas above canvases with a lower order, such as the
        // default 0.
        canvas.sortingOrder = 10;
        // The Animator sits on the same canvas object as the syncer.
        SceneSyncer syncer = canvas.gameObject.AddComponent<SceneSyncer>();
        syncer.transition = canvas.gameObject.AddComponent<Animator>();
        // The controller is built from the names Flag, Opened and Closed.
        syncer.transition.runtimeAnimatorController = Build.Controller("Transition", new[] { "Flag" }, "Opened", "Closed");
        syncer.wantedBack = Build.Image("WantedBack", canvas.transform, default(Vector2), Full);
        syncer.image = Build.Image("Wanted", canvas.transform, default(Vector2), new Vector2(500f, 700f));
        syncer.special = Build.Image("Special", canvas.transform, default(Vector2), new Vector2(500f, 700f));
        // All three images start hidden.
        foreach (Image image in new[] { syncer.wantedBack, syncer.image, syncer.special }) Hidden(image.gameObject);
        syncer.transitionTime = 1f;
        return canvas.gameObject;
    }
}
