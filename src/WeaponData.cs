/*
 * The base asset for weapon tuning: targeting times, magazine size, bolt action, damage, fire
 * rate, scope, zoom levels and recoil. GameController passes the whole asset to recoil and bolt
 * action and reads scopeIndex and scopeScale.
 */
using UnityEngine;

public class WeaponData : ItemData
{
    [Header("타겟크기")] 
	public float targetScale = 1.0f;
	[Header("탄환크기(히트반경)")]
	public float bulletRedius = 0.0f;
	[Header("타게팅 게이지 시간")]
	public float shotInDelay = 1.0f;
    public float shotOutDelay = 1.0f;
    public float shotOutTolerance = 0.1f;
    public float shotColdDealy = 2.0f;
    public float reloadDelay = 3.0f;
	[Header("탄창당탄환수(소진후리로드)")]
	public int bulletPerMagazine = 5;
	[Header("탄환 추적 효과")]
	public GameObject bulletProjectile = null;
	public GameObject feverProjectile = null;
	[Header("무기 사운드 Prefab")]
	public GameObject sound = null;
	
	[Header("볼트 액션 (수동 장전 방식)")]
	public bool isBoltAction = false;
	
	[Header("데미지")] 
	public int damage = 10;
	public float boltAngle = 12.0f;
	[VectorLabels("Delay", "TimeOut", "TimeIn")]
	public Vector3 boltDelay = new Vector3(0.5f, 0.5f, 0.5f);
	
	/// <summary>
	/// Seconds between shots, recomputed from rateOfFire in OnEnable: 60 per minute gives 1 s, 600
	/// gives 0.1 s. It is private and not serialized, so rateOfFire 0 yields float infinity.
	/// </summary>
	private float shotDelay = 1.0f;
    
	[Header("연사 속도 (분당발사수)")]
	public int rateOfFire = 60;
		
	public float ShotDelay => shotDelay;

	void OnEnable()
	{
		shotDelay = 60.0f / rateOfFire;
	}
	
	[Header("화면에 나오는 3D Prefab")]
	public GameObject prefab = null;

	[Header("스코프 인덱스 (제로베이스)")]
	public int scopeIndex = 0;
	
	public float scopeScale = 1.0f;
	
	[Header("줌 리스트 (FOV/recoil scale)")]
	public Vector2[] zoomFovList = new Vector2[1]{ new Vector2(20f, 1f) };

	[Header("줌 딜레이")]
	public float zoomingDuration = 0.3f;
	
	[Header("반동(recoil) 데이터")]
	[VectorLabels("Left", "Right")]
	public Vector2		yawDirection	= new Vector2(-50.0f, 50.0f);
	[VectorLabels("Min", "Max")]
	public Vector2		yawRange		= new Vector2(-2.0f, 2.0f);
	[VectorLabels("Min", "Max")]
	public Vector2		pitchRange		= new Vector2(4.0f, 6.0f);
	[VectorLabels("Min", "Max")] 
	public Vector2		timeRange    	= new Vector2(0.07f, 0.09f);
	[VectorLabels("Min", "Max")] 
	public Vector2		returnSpeed  	= new Vector2(4.0f, 6.0f);
	[VectorLabels("Scale", "TimeOut", "TimeInt")] 
	public Vector3		scopeRecoil  	= new Vector3(1.25f, 0.05f, 0.3f);
	
	[Header("히트 위치 리액션 반경")]
	public float hitPositionReactionRadius = 3f;
	
	public AnimationCurve returnCurve;
}
