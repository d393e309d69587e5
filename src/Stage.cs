/*
 * Holds a stage's scene references: camera anchors, start spot, weapon data, play time and lists
 * of HP boxes and castle hit objects. GetBottomHPBox returns the first active box in list order,
 * or null if none is active. IsLiveCastleHitObjects reports whether any castle object is still
 * active.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stage : MonoBehaviour 
{
	public Transform startSpot;
	public Transform lastDanceCameraTrans;
	public Transform zoomCameraTrans;
	public Transform attachCameraTrans;
	public Transform secondCameraTrans;
	public Transform battlefieldTrans;
	public Transform inventoryCameraTrans;

	public WeaponData weaponData;
	public WeaponData weaponDataB;

	public float playTime = -1;

	public List<HPBox> hpBoxs;
	public List<CastleHitObject> castleHitObjects;

	public HPBox GetBottomHPBox()
	{
		int i = 0;	
		for(; i < hpBoxs.Count; ++i)
		{
			if(hpBoxs[i].gameObject.activeSelf == true)
			{
				return hpBoxs[i];
			}
		}
		return null;
	}

	public bool IsLiveCastleHitObjects()
	{
		int i = 0;
		for (; i < castleHitObjects.Count; ++i)
		{
			if (castleHitObjects[i].gameObject.activeSelf == true)
			{
				return true;
			}
		}

		return false;
	}
}
