/*
 * Rifle weapon data asset, adding no fields to WeaponData.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Rifle", menuName = "Scriptables/RifleData", order = 4)]
public class RifleData : WeaponData
{
	
}
