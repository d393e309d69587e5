/*
 * Pistol weapon data asset, adding no fields to WeaponData.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Pistol", menuName = "Scriptables/PistolData", order = 4)]
public class PistolData : WeaponData
{
	
}
