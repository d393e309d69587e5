/*
 * Sniper weapon data asset, adding no fields to WeaponData.
 */
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "New Sniper", menuName = "Scriptables/SniperData", order = 4)]
public class SniperData : WeaponData
{
	
}
