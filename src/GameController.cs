/*
 * Makes the tagged main camera a child of this object, sets its pose and keeps it aimed at this
 * object. Each LateUpdate, GameAiming, GameRecoil and RollingBoltAction are then run on it.
 * Initialized loads options, takes the camera and calls CameraResetAfterIntro, which applies the
 * current weapon data, resets the pose and aiming limits and starts control mode 01. Zoom and
 * control-mode changes decide which of the sibling components GameControlZoom and
 * GameControlViewImpl is enabled. Button handlers forward to those components and to GameManager,
 * and StopController releases the camera.
 */
using System;
using UnityEngine;
using GameUtil;
using lorveVel;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// OnControlModeButtonClick cycles this enum, with MAX used only as the wrap point, so
	/// CONTROL_MODE_01 is the only working mode it reaches.
	/// </summary>
	public enum ControlMode
	{
		CONTROL_MODE_NONE = 0,
		CONTROL_MODE_01,
		CONTROL_MODE_MAX
	}
	
	/// <summary>
	/// ZOOM enables GameControlZoom; NONE enables GameControlViewImpl instead, but only in
	/// CONTROL_MODE_01.
	/// </summary>
	public enum SniperMode
	{
		SNIPER_MODE_NONE = 0,
		SNIPER_MODE_ZOOM,
		SNIPER_MODE_MAX
	}
	
	[Range(1.0f, 5f)]
	public float transSensi = 1.0f;
	[Range(1.0f, 5f)]
	public float pinchSensi = 1.0f;
	
	[Header("카메라 거리 (Min, Max 안씁니다)")]
	[VectorLabels("Min", "Max", "Init")]
	public Vector3 cameraDistance = Vector3.one;
	public float maxTransDistance = 16.0f;
	[VectorLabels("Min", "Max", "Init")]
	public Vector3 rotateAngleVertical = Vector3.one;
	/// <summary>
	/// Starting yaw in degrees, applied to this object rather than to the camera.
	/// </summary>
	public float initRotateAngleHorizontal;
	[VectorLabels("Min", "Max", "Init")]
	public Vector3 fovRange = Vector3.one;
	public float fovSpare = 10.0f;
	
	/// <summary>
	/// Field of view applied each time the camera pose is reset.
	/// </summary>
	public float FovBase => fovRange.z;

	[Header("카메라 앵글 최대치 Vertical")]
	public float aimingAngleVerticalMin = 90f;
	public float aimingAngleVerticalMax = 90f;
	[Header("카메라 앵글 최대치 Horizontal")]
	public float aimingAngleHorizontalMin = 90f;
	public float aimingAngleHorizontalMax = 90f;
	public float initCameraPitch;
	
	[Header("스코프")]
	public ScopeActionManager scopeActionManager = null;
	[Header("버튼")]
	public GameObject buttonShot = null;
	public GameObject buttonAim = null;
	public GameObject buttonOut = null;
	public GameObject targetProgress = null;
	[Header("드래그 액션이 끊기지 않게 UI등록")]
	public GameObject[] swipeAllowedUI;
	
	/// <summary>
	/// Stays NONE until InitializeControlMode moves it to CONTROL_MODE_01, so the view component
	/// stays off until then.
	/// </summary>
	private ControlMode dControlMode = ControlMode.CONTROL_MODE_NONE;

	public ControlMode DControlMode => dControlMode;
	
	private SniperMode dSniperMode = SniperMode.SNIPER_MODE_NONE;
	
	public SniperMode DSniperMode => dSniperMode;
	
	/// <summary>
	/// Null before InitializeMainCamera, when no object has the MainCamera tag, and after
	/// StopController; every camera step checks it first.
	/// </summary>
	private GameObject controllerCamera = null;
	
	private GameAiming gameAiming = new GameAiming();
	
	private GameRecoil gameRecoil = new GameRecoil();
	
	private RollingBoltAction rollingBoltAction = new RollingBoltAction();

	public GameUtil.GameAiming GetGameAiming()
	{
		return (gameAiming);
	}
	
	//게임리콜
	public GameUtil.GameRecoil GetGameRecoil()
	{
		return (gameRecoil);
	}
	
	//RollingBoltAction
	public GameUtil.RollingBoltAction GetRollingBoltAction()
	{
		return (rollingBoltAction);
	}
	
	void Start()
	{
		InitEdgeAiming(); 
	}

	/// <summary>
	/// InitializeMainCamera must come before CameraResetAfterIntro, whose pose and update steps do
	/// nothing while controllerCamera is null. The shot button is handed to the bolt action before
	/// that reset initializes it with weapon data.
	/// </summary>
	public void Initialized()
	{
		InitializeOptionData();
		rollingBoltAction.shotButton = (buttonShot);
		InitializeMainCamera();    
		CameraResetAfterIntro();
	}
	
	void OnDestroy()
	{
	}

	void Update()
	{
    }
	
	/// <summary>
	/// LateUpdate runs after every Update, so the camera follows changes other scripts made this
	/// frame.
	/// </summary>
	void LateUpdate()
	{
		UpdateMainCamera();
	}
	
	private void InitializeMainCamera()
	{
		//우선 main camera부터 찾고,
		controllerCamera = GameObject.FindWithTag("MainCamera");
		
		//main camera를 찾았다면
		if (controllerCamera != null)
		{
			//자신을 부모로 지정
			controllerCamera.transform.SetParent(transform);
			SetControllerCameraTransform(initRotateAngleHorizontal, rotateAngleVertical.z, cameraDistance.z, FovBase);
		}
	}

	/// <summary>
	/// Puts the camera at local offset (0, sin v, -cos v) times dist, above and behind this object.
	/// For example, v = 30 and dist = 10 gives (0, 5, -8.66). It then sets this object's yaw, and
	/// the child camera swings around with it.
	/// </summary>
	void SetControllerCameraTransform(float rotH, float rotV, float dist, float fov)
	{
		if(controllerCamera != null)
		{
			//초기 회전각 설정
			float nRad = rotV * Mathf.Deg2Rad;
			Vector3 vecBase = new Vector3(0, Mathf.Sin(nRad), -Mathf.Cos(nRad));
			controllerCamera.transform.localPosition = vecBase * dist;
			// Resetting to identity first makes rotH an absolute yaw instead of adding to the
			// previous one.
			transform.rotation = Quaternion.identity;
			transform.Rotate(Vector3.up * rotH);
			
			//FOV 설정 
			controllerCamera.transform.forward = transform.position - controllerCamera.transform.position;
			controllerCamera.GetComponent<Camera>().fieldOfView = fov;
		}
	}
	
	/// <summary>
	/// Each frame the camera is aimed back at this object before the three systems run on it, in
	/// the order aiming, recoil, bolt.
	/// </summary>
	private void UpdateMainCamera()
	{
		//controller camera가 있을 경우
		if(controllerCamera != null)
		{
			//이 녀석을 forward 시키고
			controllerCamera.transform.forward = transform.position - controllerCamera.transform.position;
			gameAiming.UpdateAiming(controllerCamera);
			gameRecoil.UpdateRecoil(controllerCamera);
			rollingBoltAction.UpdateRolling(controllerCamera);
		}
	}

	/// <summary>
	/// Weapon data is applied first, then the pose and aiming limits. One immediate update makes
	/// the camera correct before the next frame, and control mode init last enables the view
	/// component.
	/// </summary>
	public void CameraResetAfterIntro() 
	{ 
		//초기값 설정
		InitializeWeaponData();
		InitRecommendedCamera();
		gameAiming.InitializeCamera(initCameraPitch, 
				aimingAngleVerticalMax, aimingAngleHorizontalMax, 
				aimingAngleVerticalMin, aimingAngleHorizontalMin);
		UpdateMainCamera();
		InitializeControlMode ();
	}

	private void InitRecommendedCamera()
	{
		SetControllerCameraTransform(initRotateAngleHorizontal, 
				rotateAngleVertical.z, cameraDistance.z, FovBase);
	}

	public void InitializeControlMode()
	{
		// Resetting to NONE makes the increment in OnControlModeButtonClick land on
		// CONTROL_MODE_01.
		dControlMode = ControlMode.CONTROL_MODE_NONE;
		OnControlModeButtonClick();
	}
	
	public void OnControlModeButtonClick()
	{
		// NONE (0) steps to 01 (1), and 01 steps to MAX (2), which wraps back to 01, so repeat
		// clicks leave the mode at 01.
		dControlMode++;
		if(dControlMode == ControlMode.CONTROL_MODE_MAX)
			dControlMode = ControlMode.CONTROL_MODE_01;
		
		OnControlModeChanged();
	}
	
	public void OnControlModeChanged()
	{
		OnSniperModeChanged();
	}
	
	public void OnSniperZoomButtonClick()
	{
		GameManager.Instance.OnFirstTouch();
		// A negative next zoom index sets NONE. ZoomIn is called in both cases, after the enable
		// state has been updated.
		if(GetComponent<GameControlZoom>().GetNextZoomIndex() < 0)
		{
			dSniperMode = SniperMode.SNIPER_MODE_NONE;
		}
		else
		{
			dSniperMode = SniperMode.SNIPER_MODE_ZOOM;
		}
		OnSniperModeChanged();
		GetComponent<GameControlZoom>().ZoomIn();
	}
	
	public void OnSniperModeChanged()
	{
		if(dSniperMode == SniperMode.SNIPER_MODE_ZOOM)
		{
			GetComponent<GameControlViewImpl>().enabled = false;
			GetComponent<GameControlZoom>().enabled = true;
		}
		else
		{
			//스코프모드 도중에 모드변경시, 애니메이션이 정지되는 이슈 해결
			GetComponent<GameControlZoom>().enabled = false;
			// Outside zoom, the view component is on only in CONTROL_MODE_01.
			GetComponent<GameControlViewImpl>().enabled = (dControlMode == ControlMode.CONTROL_MODE_01);
		}
	}
	
	public void OnSniperZoomOut(bool immediate)
	{
		// Does nothing unless zoomed. ZoomOut is called while GameControlZoom is still enabled,
		// and the mode change then disables it.
		if(dSniperMode == SniperMode.SNIPER_MODE_ZOOM)
		{
			GetComponent<GameControlZoom>().ZoomOut(immediate);
			dSniperMode = SniperMode.SNIPER_MODE_NONE;
			OnSniperModeChanged();
		}
	}
	
	public void OnSniperOutButtonClick()
	{
		OnSniperZoomOut(false);
		GameManager.Instance.OnFirstTouch();
	}

	public void OnLeftButtonClick()
	{
		// Left and right pass opposite 90-degree deltas with the same second argument.
		GetComponent<GameControlRotate>().SetRotateHorizontalDelta(90.0f, 0.9f);
		GameManager.Instance.OnFirstTouch();
	}

	public void OnRightButtonClick()
	{
		GetComponent<GameControlRotate>().SetRotateHorizontalDelta(-90.0f, 0.9f);
		GameManager.Instance.OnFirstTouch();
	}

	public void StopController()
	{
		// Immediate zoom-out first, then the camera goes to the scene root and the reference is
		// dropped, so later LateUpdates skip all camera work.
		OnSniperZoomOut(true);
		
		//이놈을 잘라준다.
		if(controllerCamera)
		{
			controllerCamera.transform.SetParent(null);
			controllerCamera = null;
		}
		
		//뷰 모드 종료
		GetComponent<GameControlViewImpl>().enabled = false;
	}
	
	private void InitializeOptionData()
	{
		//로드
		LocalFile.Instance.GameOptionLoad();
		//게임 로직에 반영
		LocalFile.Instance.ApplyRotateSensi();
		LocalFile.Instance.ApplyAimingSensi();
	}

	public void ResetWaveCamera(Vector3 view, bool direct)
	{
		if(direct)
		{
			// view.x is yaw, view.y is elevation and view.z is distance.
			SetControllerCameraTransform(view.x, view.y, view.z, FovBase);
		}
		else
		{
			// DeltaAngle gives the shortest signed yaw difference, and duration is 0.01 s per
			// degree. Going from 350 to 20 gives 30 degrees and 0.3 s. With no yaw difference the
			// call is skipped, along with its elevation and distance.
			float rotDelta = Mathf.DeltaAngle(transform.eulerAngles.y, view.x);
			float duration = Mathf.Abs(rotDelta) * 0.01f;
			
			if(duration > Mathf.Epsilon)
			{
				GetComponent<GameControlRotate>().MoveToNextView(rotDelta, view.y, view.z, duration);
			}
		}
	}
	
	/// <summary>
	/// Every step reads WeaponManager.Instance.WeaponData. The scope manager and target progress
	/// are optional and are skipped when unassigned.
	/// </summary>
	public void InitializeWeaponData()
	{
		if(GetGameRecoil() != null)
		{
			GetGameRecoil().Initialize(WeaponManager.Instance.WeaponData);
		}
		if(GetRollingBoltAction() != null)
		{
			GetRollingBoltAction().Initialize(WeaponManager.Instance.WeaponData);
		}
		if(scopeActionManager != null)
		{
			scopeActionManager.SetScale(WeaponManager.Instance.WeaponData.scopeIndex, 
					WeaponManager.Instance.WeaponData.scopeScale);
		}
		if(targetProgress != null)
		{
			targetProgress.GetComponent<TargetProgress>().Initialize();
		}
	}

	public void OnAimButtonDown()
	{
		OnSniperZoomButtonClick();
		
		SetAimButtonVisible(false);
		SetOutButtonVisible(true);
		SetTargetProgressActive(true);
		// Besides zooming, this enables UI drag movement; OnOutButtonDown does not turn it back
		// off.
		GameManager.Instance.UI.SetMoveToDrag(true);
	}
	
	public void OnAimButtonPressed()
	{}
	
	public void OnOutButtonDown()
	{
		OnSniperZoomOut(false);
		
		SetAimButtonVisible(true);
		SetOutButtonVisible(false);
		SetTargetProgressActive(false);
	}
	
	private void SetAimButtonVisible(bool visible)
	{
		// Skipped unless buttonAim has an ETCButton; the child Text is hidden together with it.
		if(buttonAim != null && buttonAim.GetComponent<ETCButton>() != null)
		{
			buttonAim.GetComponent<ETCButton>().visible = visible;
			
			//조준하기 버튼인 경우 텍스트도 사라지게
			if(buttonAim.GetComponentInChildren<Text>() != null)
			{
				buttonAim.GetComponentInChildren<Text>().enabled = visible;
			}
		}
	}
	
	public void SetOutButtonVisible(bool visible)
	{
		if(buttonOut != null)
		{
			buttonOut.SetActive(visible);
		}
	}
	
	private void SetTargetProgressActive(bool active)
	{
		if(targetProgress != null)
		{
			targetProgress.SetActive(active);
			
			// Each activation resets the target collider radius.
			if(active)
				targetProgress.GetComponent<TargetProgress>().ResetTargetColliderRadius();
		}
	}

	//우선은 minigun모드만
	public void StartMinigunMode() 
	{ 
		// Same as OnAimButtonDown, except the out button stays hidden and UI drag mode is left
		// unchanged.
		OnSniperZoomButtonClick();
		SetAimButtonVisible(false);
		SetOutButtonVisible(false);
		SetTargetProgressActive(true);
	}
	
	[Header("Edge Aiming Images")]
	public Image imageLeft;
	public Image imageRight;
	public Image imageUp;
	public Image imageDown;
	
	EdgeAiming edgeAiming = new EdgeAiming();
	
	private void InitEdgeAiming() 
	{ 
		// Called from Start, so it runs independently of Initialized.
		if(edgeAiming != null)
			edgeAiming.InitEdgeAiming();
	}
	
	public void UpdateEdgeAiming()
	{
		if(edgeAiming != null)
			edgeAiming.UpdateEdgeAiming();
	}
}
