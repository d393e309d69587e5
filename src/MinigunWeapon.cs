/*
 * Spins a minigun barrel up while Targeting is set and down otherwise, and keeps a beam object
 * alive only while the spin is fast enough. Each frame, Update changes the spin rate by 900
 * degrees per second per second within 0 to 900 degrees per second. It then turns the barrel about
 * its local z axis and creates or destroys the beam according to IsShootable.
 */
using UnityEngine;
using DG.Tweening;

public class MinigunWeapon : MonoBehaviour
{
	public GameObject barrelObject;
	public GameObject muzzleObject;

	private float rotspeed;
	private float rotaccel = 900.0f;
	private Vector2 rotminmax = new Vector2(0.0f, 900.0f);
	private bool targeting;

	private GameObject LaserObject;            
	private Hovl_Laser LaserScript;
	private Hovl_Laser2 LaserScript2;

	public bool Targeting
	{
		get { return targeting; }
		set { targeting = value; }
	}

	public bool IsShootable
	{
		get
		{
			// The threshold is 450 degrees per second, so from rest with targeting on the beam
			// appears after 0.5 s (450 / 900).
			return rotspeed > rotminmax.y * 0.5f;
		}
	}
    
	private void Start()
	{
	}

	private void Update()
	{
		if (targeting)
		{
			if (rotspeed < rotminmax.y)
			{
				rotspeed += rotaccel * Time.deltaTime;
			}
		}
		else
        {
			if (rotspeed > rotminmax.x)
            {
				rotspeed -= rotaccel * Time.deltaTime;
			}        
		}

		// One frame's step can overshoot 900 or drop below 0, so the rate is clamped back into
		// range.
		rotspeed = Mathf.Clamp(rotspeed, rotminmax.x, rotminmax.y);

        if (rotspeed > 0.0f)
        {
			Quaternion rot = barrelObject.transform.localRotation;            
			rot.eulerAngles += new Vector3(0f, 0f, rotspeed * Time.deltaTime);
			barrelObject.transform.localRotation = rot;
		}

		UpdateLaserObject();
	}

	private void UpdateLaserObject()
	{		
		if (IsShootable)
		{
			CreateLaserObject();
		}
		else
        {
			DestroyLaserObject();
		}
	}

	private void CreateLaserObject()
	{
		if (LaserObject == null && muzzleObject != null && WeaponManager.Instance.WeaponData.bulletProjectile != null)
		{
			// The beam spawns at the muzzle facing the camera's direction and is parented to this
			// weapon so it follows it. Either laser script may be missing, which is why both
			// lookups are kept and null-checked when disabling.
			LaserObject = Instantiate(WeaponManager.Instance.WeaponData.bulletProjectile, muzzleObject.transform.position, Camera.main.transform.rotation);			
			LaserObject.transform.parent = transform;
			LaserScript = LaserObject.GetComponent<Hovl_Laser>();
			LaserScript2 = LaserObject.GetComponent<Hovl_Laser2>();
		}
	}

	private void DestroyLaserObject()
	{
		if (LaserObject != null)
		{
            if (LaserScript)
            {
				LaserScript.DisablePrepare();
			}            
            if (LaserScript2)
            {
				LaserScript2.DisablePrepare();
			}
			// The one-second delay leaves time for the DisablePrepare calls above to finish; a new
			// beam can be made meanwhile.
			Destroy(LaserObject, 1);
			LaserObject = null;
		}
	}
}
