/*
 * Drives the in-game HUD of a shooting stage. Initialized hides widgets and seeds the gold label
 * and clear bar, and StartIntro pops in the tap-to-play and stage widgets. The touch handler
 * registered there calls GameManager's first-touch hook, and EndIntro swaps the intro widgets for
 * the combat HUD and registers enemies with the off-screen indicator. OpenResult later shrinks the
 * combat widgets and opens the result screen. Most show and hide transitions go through
 * OpenRectTransform and CloseRectTransform, which share the closeTweens map so a reopen cancels a
 * pending deactivate. Gold lives in LocalFile's option data and is saved on each change, while
 * goldText mirrors it and is re-read as an integer during the count-up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using lorveVel;
using Coffee.UIEffects;

public class GameUI : MonoBehaviour 
{
    public MissionSignUI missionSignUI;
    // Input
    public Transform inputUI;
    // Result
    public ResultUI resultUI;    
    // 체력
    public Image hpUI;
    public HitEffectText hitEffectTextUI;
    // 목표 게이지
    public ClearBar clearBar;
    // Cross Ad
    public GameObject crossAd;
    // Touch Anywhere
    public GameObject touchToplay;
    // Aim
    public GameObject aimButton;        
    // Stage
    public StageStep stageStep;
    // Stage Info
    public StageInfo stageInfo;
    // HP Bar    
    public Transform hpBars;
    public GameObject hpBarPrefab;
    // Gold
    public Text goldText;
    // HeadShot
    public RectTransform headShotRT;
    // Bullet
    public GameObject bulletFrame;
    public Text bulletText;
    public Image bulletInfinity;
    // Popup Damage
    public GameObject popupDamageUI;
    // HP Box Bar
    public GameObject hpboxBarPrefab;
    // VIP
    public GameObject vipPopup;
    // Fever
    public GameObject feverBar;
    public Text feverBarText;
    public Slider feverBarSlider;
    public GameObject feverTimeText;
    // Minigun
    public UIEffect minigunButton;
    // Pause
    public GameObject pause;
    // DragToMove
    public GameObject dragToMove;
    // Inventory
    public InventoryUI inventoryUI;
    public GameObject inventoryButton;
    // Get Coin
    public GameObject getCoinsPrefab;
    public Transform canvas;
    // IndicatorUI
    public OffScreenIndicatorManager offScreenIndicatorManager;
    // Test Frame
    public TestFrame testFrame;
    // AdIsNotReady
    public Text adIsNotReady;
    /// <summary>
    /// Counts SetMoveToDrag calls that applied their flag; once it reaches two, the drag hint is
    /// forced hidden.
    /// </summary>
    int moveToDragCount = 0;
    // headShot 된 actor는 목록에 추가
    public List<Actor> headShotActors = new List<Actor>();
    /// <summary>
    /// Resets the HUD to its pre-intro state. touchToplay, stageStep and inventoryButton are scaled
    /// to zero as well, so touchToplay, which stays active, is invisible until StartIntro pops it
    /// in. The clear bar is sized from the current enemy count, so GameManager's enemy list must be
    /// filled before this runs.
    /// </summary>
    public void Initialized()
    {        
        missionSignUI.gameObject.SetActive(false);
        // Input
        inputUI.gameObject.SetActive(false);
        clearBar.gameObject.SetActive(false);
        // Stage
        stageStep.gameObject.SetActive(false);
        // Stage Info
        stageInfo.gameObject.SetActive(false);
        // Aim
        aimButton.SetActive(false);
        // Bullet
        bulletFrame.SetActive(false);
        // Minigun
        minigunButton.gameObject.SetActive(false);
        // DragToMove
        dragToMove.SetActive(false);
        // Inventory
        inventoryUI.gameObject.SetActive(false);
        inventoryButton.gameObject.SetActive(false);
        // VIP
        vipPopup.SetActive(false);
        // Fever
        feverBar.SetActive(false);
        feverTimeText.SetActive(false);
        // touchToplay & stepbar & inventory
        touchToplay.transform.localScale = Vector3.zero;
        stageStep.transform.localScale = Vector3.zero;
        inventoryButton.transform.localScale = Vector3.zero;
        // Angry Bar
        clearBar.Init(GameManager.Instance.enemys.Count);
        goldText.text = string.Format("{0}", LocalFile.Instance.GameOptionData.gold);
    }
    /// <summary>
    /// Sets up the step bar from the current rank and scene stage and pops in the start widgets;
    /// the inventory button is only shown on non-roulette stages. OnTouchToplay is added to the
    /// button's onDown here and removed in EndIntro.
    /// </summary>
    public void StartIntro()
    {
        stageStep.Setup(StageManager.Instance.RankStage, StageManager.Instance.SceneStage, false);
        OpenRectTransform(touchToplay.GetComponent<RectTransform>());
        OpenRectTransform(stageStep.GetComponent<RectTransform>());

        #region INVENTORY
        // direct stage disable inventory --- unlock item
        if(StageManager.Instance.IsRouletteStage() == false)       
        OpenRectTransform(inventoryButton.GetComponent<RectTransform>());
        #endregion

        touchToplay.GetComponent<ETCButton>().onDown.AddListener(OnTouchToplay);
        // setting bonus weapon 
        if(WeaponManager.Instance.HaveBonusWeapon() == true) 
        {
            SetMinigunButtonActive(true);
        }
    }
    /// <summary>
    /// Leaves the intro for combat. The guard on touchToplay makes the call do nothing once the
    /// intro widgets are already hidden, so StartDirectMode can call it unconditionally. aimactive
    /// opens the aim button; the default false leaves it hidden.
    /// </summary>
    public void EndIntro(bool aimactive = false)
    {
        if(touchToplay.gameObject.activeSelf == false) return;
        
        GameSound.Instance.PlaySoundPlayButton();

        stageInfo.Setup(StageManager.Instance.RankStage);        
        // touchToplay and stageStep shrink together and are deactivated after 0.25 s; this array
        // close makes no closeTweens entry.
        StartCoroutine(CloseRectTransformArray(new RectTransform[]{ touchToplay.GetComponent<RectTransform>(), stageStep.GetComponent<RectTransform>()}));
    
        if(aimactive == true) OpenRectTransform(aimButton.GetComponent<RectTransform>());
        OpenRectTransform(stageInfo.GetComponent<RectTransform>());
        OpenRectTransform(clearBar.GetComponent<RectTransform>());
        OpenRectTransform(bulletFrame.GetComponent<RectTransform>());
        OpenRectTransform(vipPopup.GetComponent<RectTransform>());        
        #region INVENTORY
        // The minigun button is also deactivated at once by SetMinigunButtonActive(false) below,
        // which stops its color pulse.
        StartCoroutine(CloseRectTransform(minigunButton.GetComponent<RectTransform>()));
        StartCoroutine(CloseRectTransform(inventoryButton.GetComponent<RectTransform>()));
        #endregion      

        touchToplay.GetComponent<ETCButton>().onDown.RemoveListener(OnTouchToplay);
        SetMinigunButtonActive(false);
        CloseCrossAd();

        // indicator
        {
            // Only enemies in the list at this moment get an off-screen indicator.
            for (int i = 0; i < GameManager.Instance.enemys.Count; i++)
            {
                //원하는 object 추가하기
                offScreenIndicatorManager.Add (GameManager.Instance.enemys[i].gameObject);
            }
        }
    }
    public void OpenInput()
    {
        if(inputUI.gameObject.activeSelf) return;
        
        inputUI.gameObject.SetActive(true);        
    }
    /// <summary>
    /// Acts only while input is shown, and also hides the clear bar that EndIntro opened.
    /// </summary>
    public void CloseInput()
    {
        if(inputUI.gameObject.activeSelf == false) return;
        // Input
        inputUI.gameObject.SetActive(false);
        // Angry Bar
        clearBar.gameObject.SetActive(false);
        
    }
    /// <summary>
    /// Hides input, intro, result, VIP and fever widgets; the last two are switched off directly,
    /// without a shrink tween.
    /// </summary>
    public void StartDirectMode()
    {
        CloseInput();      
        EndIntro();        
        CloseResult();
        vipPopup.gameObject.SetActive(false);
        feverTimeText.gameObject.SetActive(false);
    }
    /// <summary>
    /// A second call does nothing while the result screen is active. Turns off the rainbow filter
    /// that UpdateFeverText enables and shrinks the combat HUD before the result screen opens with
    /// the success flag.
    /// </summary>
    public void OpenResult(bool success)
    {
        if(resultUI.gameObject.activeSelf) return;        
        GameManager.Instance.EnableRanbowFilter(false);
        StartCoroutine(CloseRectTransform(vipPopup.GetComponent<RectTransform>()));
        StartCoroutine(CloseRectTransform(stageInfo.GetComponent<RectTransform>()));
        StartCoroutine(CloseRectTransform(bulletFrame.GetComponent<RectTransform>()));
        StartCoroutine(CloseRectTransform(feverTimeText.GetComponent<RectTransform>()));
        resultUI.Open(success);
    }
    public void CloseResult()
    {
        if(resultUI.gameObject.activeSelf == false) return;        
        
        resultUI.Close();
    }
    
    /// <summary>
    /// Sets, rather than adds to, the HP fill; Unity clamps fillAmount to 0..1, so f is a ratio
    /// such as 0.4 for 40 percent.
    /// </summary>
    public void AddHPAmount(float f)
    {
        hpUI.fillAmount = f;
    }
    public void AddClearBarAmount()
    {
        clearBar.Add();
        GameSound.Instance.PlayProgressBar();
    }
    // Cross Ad
    public void OpenCrossAd()
    {
        // The cross ad is shown only when a child VideoPlayer exists and has a clip; otherwise
        // nothing changes. Its click listener is added on each show.
        if(crossAd != null)
        {
            UnityEngine.Video.VideoPlayer vp = crossAd.GetComponentInChildren<UnityEngine.Video.VideoPlayer>();
            if(vp != null)
            if(vp.clip != null)
            {                
                crossAd.SetActive(true);   
                crossAd.GetComponent<Button>().onClick.AddListener(OnCrossAdClick);
            }
        }
    }
    /// <summary>
    /// Removes the listener added by OpenCrossAd before hiding; EndIntro calls this so the ad is
    /// gone once play starts.
    /// </summary>
    public void CloseCrossAd()
    {
        if(crossAd != null) 
        {
            crossAd.GetComponent<Button>().onClick.RemoveListener(OnCrossAdClick);
            crossAd.SetActive(false);   
        }
    }
    /// <summary>
    /// Opens an external store page through the platform's URL handler.
    /// </summary>
    public void OnCrossAdClick()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.evnora.combatpolygon");
    }
    /// <summary>
    /// Runs on touchToplay's onDown from StartIntro; hands the first touch to GameManager and hides
    /// the cross ad.
    /// </summary>
    void OnTouchToplay()
    {
        GameManager.Instance.OnFirstTouch();
        crossAd.SetActive(false);
    }
    /// <summary>
    /// Each widget's latest close tween; OpenRectTransform drops it, so a close that was overtaken
    /// by a reopen leaves the widget active.
    /// </summary>
    Dictionary<RectTransform, Tween> closeTweens = new Dictionary<RectTransform, Tween>();
    /// <summary>
    /// Already hidden objects are skipped; otherwise scale to 0 over 0.25 s, then deactivate once
    /// the tween has finished, unless the widget was opened or closed again meanwhile.
    /// </summary>
    IEnumerator CloseRectTransform(RectTransform t)
    {
        if(t.gameObject.activeSelf == false) yield break;

        Tween tween = t.DOScale(0f, 0.25f).SetEase(Ease.InOutBack);
        closeTweens[t] = tween;
        yield return new WaitForSeconds(0.25f);
        if(closeTweens.TryGetValue(t, out Tween last) && last == tween) t.gameObject.SetActive(false);
    }
    void OpenRectTransform(RectTransform t)
    {
        // Stops a pending close and its shrink tween. Starting from scale 0 means reopening a
        // half-closed widget still plays the full pop-in.
        closeTweens.Remove(t);
        t.DOKill();
        t.localScale = Vector3.zero;
        t.gameObject.SetActive(true);     
        t.DOScale(1f, 0.25f).SetEase(Ease.InOutBack);
    }
    /// <summary>
    /// Shrinks all given widgets at once and deactivates them together after 0.25 s, with no active
    /// check and no closeTweens entry.
    /// </summary>
    IEnumerator CloseRectTransformArray(RectTransform[] t)
    {              
        for(int i= 0; i<t.Length; i++)
        {
            t[i].DOScale(0f, 0.25f).SetEase(Ease.InOutBack);
        }     
        yield return new WaitForSeconds(0.25f);
        for(int i= 0; i<t.Length; i++)
        {
            t[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The banner is shown at most once per actor and never while one is already animating. Each
    /// accepted headshot increments the counter in LocalFile's option data; this method does not
    /// save it.
    /// </summary>
    public void OnHeadShot(Actor actor)
    {
        if(headShotRT.gameObject.activeSelf) return;
        for(int i=0; i<headShotActors.Count; i++)
        {
            // 이미 리스트에 돼있는 Actor
            if(headShotActors[i] == actor) return;
        }
        headShotActors.Add(actor);
        LocalFile.Instance.GameOptionData.headShotCount++;
        GameSound.Instance.PlaySoundHeadShot();
        StartCoroutine(RunHeadShot());
    }
    /// <summary>
    /// Banner timeline: 0.25 s pop-in, 1 s hold, 0.25 s shrink, then deactivate, 1.5 s in all;
    /// OnHeadShot's active check blocks overlap during that time.
    /// </summary>
    IEnumerator RunHeadShot()
    {
        headShotRT.gameObject.SetActive(true);
        headShotRT.localScale = Vector3.zero;
        headShotRT.DOScale(1, 0.25f).SetEase(Ease.InOutExpo);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(1f);
        headShotRT.DOScale(0, 0.25f).SetEase(Ease.InOutExpo);
        yield return new WaitForSeconds(0.25f);
        
        headShotRT.gameObject.SetActive(false);
    }
    // Bullet
    public void SetBullet(int b)
    {
        // A negative count means unlimited ammo: -1 shows the infinity icon and hides the number,
        // while 12 shows "12". The text is written in both cases.
        bool bIsInfinity = b < 0;
        bulletText.gameObject.SetActive(!bIsInfinity);
        bulletInfinity.gameObject.SetActive(bIsInfinity);
        bulletText.text = b.ToString();
    }
    // Bonus Weapon
    public void SetMinigunButtonActive(bool active)
    {
        // The pulse tween is targeted at the UIEffect, which is what lets DOKill on the button
        // stop it when turned off.
        minigunButton.gameObject.SetActive(active);        
        if(active == true) 
        {
            // Infinite yoyo pulse between the current factor and 0.25, one second each way, until
            // the button is turned off.
            DOTween.To(()=> minigunButton.colorFactor, x=> minigunButton.colorFactor = x, 0.25f, 1f)
            .SetTarget(minigunButton).SetLoops(-1, LoopType.Yoyo);
        }
        else minigunButton.DOKill();
    }
    /// <summary>
    /// Plays a sound, requests a rewarded ad tagged cannon_use with OnRewardHandle as callback, and
    /// counts the tap in analytics whether or not the ad is shown.
    /// </summary>
    public void OnClickUseMinigun()
    {        
        GameSound.Instance.PlaySoundButtonSuccess();
        AdTypeService.Instance.ShowRewardedAd(OnRewardHandle, "cannon_use");
        FirebaseService.Instance.AnalyticsBonusWeaponCounter();
    }
    /// <summary>
    /// Only a Rewarded reaction acts: it switches to the bonus weapon and hides the minigun and
    /// inventory buttons; any other reaction is ignored.
    /// </summary>
    void OnRewardHandle(AdTypeService.RewardReaction reaction)
    {        
        switch(reaction)
        {
            case AdTypeService.RewardReaction.RewardReaction_Rewarded :                                
                WeaponManager.Instance.ChangeBonusWeapon();
                minigunButton.gameObject.SetActive(false);
                inventoryButton.gameObject.SetActive(false);
                break;
        }
    }
    // Pause
    public void OnClickPaused()
    {
        // Toggles the global pause flag and shows the pause panel to match; the open sound plays
        // only when entering pause.
        GameManager.Instance.Paused = !GameManager.Instance.Paused;
        GameSound.Instance.PlaySoundButtonSuccess();
        if(GameManager.Instance.Paused == true)
        {
            GameSound.Instance.PlaySoundPopupOpen();
            pause.SetActive(true);
        }
        else
        {            
            pause.SetActive(false);
        }
    }
    /// <summary>
    /// The flag is applied on the first two calls; from the third on the hint is hidden regardless.
    /// For example true, false, true gives shown, hidden, hidden.
    /// </summary>
    public void SetMoveToDrag(bool on)
    {        
        if(moveToDragCount >= 2)
        {
            dragToMove.SetActive(false);
            return;
        }

        if(on == true)
            dragToMove.SetActive(true);
        else
            dragToMove.SetActive(false);     
        
        moveToDragCount++;
    }
    // Inventory
    public void OnClickInventory()
    {
        inventoryUI.Open();
    }
    /// <summary>
    /// Clears space for the inventory panel; the minigun button is only closed when the current
    /// stage has weaponDataB set, the same condition CloseInventory uses.
    /// </summary>
    public void OpenInventory()
    {
        StartCoroutine(CloseRectTransform(stageStep.GetComponent<RectTransform>()));
        // Minigun
        if(GameManager.Instance.currentStage.weaponDataB != null)
        {
            StartCoroutine(CloseRectTransform(minigunButton.GetComponent<RectTransform>()));
        }        
        StartCoroutine(CloseRectTransform(inventoryButton.GetComponent<RectTransform>()));
    }
    /// <summary>
    /// Reopens the same widgets with a pop-in; the minigun condition must stay in step with
    /// OpenInventory.
    /// </summary>
    public void CloseInventory()
    {
        OpenRectTransform(stageStep.GetComponent<RectTransform>());
        if(GameManager.Instance.currentStage.weaponDataB != null) OpenRectTransform(minigunButton.GetComponent<RectTransform>());
        OpenRectTransform(inventoryButton.GetComponent<RectTransform>());
    }
    #region COINS
    /// <summary>
    /// Spawns a coin effect under the canvas, running from the screen point of the world position
    /// to the gold label, and passes the amount with AddCoins of GameManager's UI as the callback.
    /// </summary>
    public void GetCoins(int gold, Vector3 startpos)
    {
        GameObject obj = Instantiate(getCoinsPrefab, canvas);
        if(obj != null)
        {
            Vector3 screenStart = Camera.main.WorldToScreenPoint(startpos);
            Vector3 goldPosition = goldText.GetComponent<RectTransform>().position;
            obj.GetComponent<GetCoins>().Force(screenStart, goldPosition, gold, GameManager.Instance.UI.AddCoins);
        }
    }
    /// <summary>
    /// Overwrites and saves the gold total, then shows it directly with no count-up.
    /// </summary>
    public void SetCoins(int gold)
    {
        LocalFile.Instance.GameOptionData.gold = gold;
        LocalFile.Instance.GameOptionSave();
        goldText.text = string.Format("{0}", gold);
    }
    public void AddCoins(int gold)
    {
        StartCoroutine(RunAddCoin(gold));
    }
    /// <summary>
    /// The saved total jumps at once, while the label counts up by one every 0.1 s by re-parsing
    /// its own text: 25 gold takes 25 steps, about 2.5 s. The label must hold a plain integer, as
    /// Initialized and SetCoins write it.
    /// </summary>
    IEnumerator RunAddCoin(int gold)
    {
        LocalFile.Instance.GameOptionData.gold += gold;
        LocalFile.Instance.GameOptionSave();
        while(true)
        {
            if(gold == 0) break;
            int val = int.Parse(goldText.text);
            val++;
            goldText.text = val.ToString();
            gold = gold-1;
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion
    /// <summary>
    /// Places a new damage popup at the screen point of the hit transform; the depth from
    /// WorldToScreenPoint is dropped by the Vector2.
    /// </summary>
    public void ShowDamage(bool headShot, int damage, Transform t)
    {
        GameObject obj = Instantiate(popupDamageUI, canvas);
        Vector2 pos = Camera.main.WorldToScreenPoint(t.position);
        obj.GetComponent<PopupDamageUI>().SetText(headShot, damage);        
        obj.transform.position = pos;
    }
    /// <summary>
    /// Follows a target each call. A null target hides the popup; otherwise it sits 3 world units
    /// above the target, shifted by its first child's local position when it has children. Nothing
    /// happens during the last direct or after the game ends.
    /// </summary>
    public void UpdateVIPPopup(Transform t)
    {
        if(DirectManager.Instance.IsLastDirect == true) return;
        if(GameManager.Instance.IsGameFinished == true) return;

        if(t == null)
        {
            vipPopup.SetActive(false);
            return;
        }
        if(vipPopup.activeSelf == false) vipPopup.SetActive(true);
        Vector3 pos = t.position;
        if(t.childCount > 0) pos += t.GetChild(0).transform.localPosition;
        Vector2 posscreen = Camera.main.WorldToScreenPoint(pos + new Vector3(0, 3, 0));
        vipPopup.transform.position = posscreen;
    }
    // Fever
    public void UpdateFeverText(int headShotCount)
    {
        // Fever progress is the headshot ratio: 3 of 10 gives 0.3, a 0.3 slider and "30%" after
        // truncation. At 1 or above fever starts, and each further call at that level runs the
        // start steps again.
        float val = (float)headShotCount / GameManager.Instance.feverTimeCount;
        if(val >= 1)
        {
            OpenRectTransform(feverTimeText.GetComponent<RectTransform>());
            GameManager.Instance.EnableRanbowFilter(true);
            GameManager.Instance.IsFeverTime = true;
            if(GameSound.Instance) GameSound.Instance.PlaySoundFeverStart();
        }
        feverBarSlider.value = val;
        feverBarText.text = string.Format("{0} {1}%", LocalisationSystem.Get("s_gameinfo_fever", true), (int)(val * 100));
    }
    #region AD
    /// <summary>
    /// Handle of the running notice coroutine, kept so a new request can stop the old one before
    /// its hide step.
    /// </summary>
    Coroutine coroutineAdIsNotReady;
    public void ShowAdIsNotReady()
    {        
        if(coroutineAdIsNotReady != null) StopCoroutine(coroutineAdIsNotReady);
        coroutineAdIsNotReady = StartCoroutine(RunShowAdIsNotReady());
    }
    /// <summary>
    /// Cancels any running fade and restores full white, holds 1 s, fades over 0.5 s, then hides;
    /// when adIsNotReady is null the coroutine ends at once.
    /// </summary>
    IEnumerator RunShowAdIsNotReady()
    {
        if(adIsNotReady != null)
        {            
            adIsNotReady.gameObject.SetActive(true);
            adIsNotReady.DOKill();
            adIsNotReady.color = Color.white;
            yield return new WaitForSeconds(1f);
            adIsNotReady.DOFade(0f, 0.5f);
            yield return new WaitForSeconds(0.5f);
            adIsNotReady.gameObject.SetActive(false);
        }
    }
    #endregion
}
