/*
 * Rocket launcher weapon data asset, adding a damage radius.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New RocketLauncher", menuName = "Scriptables/RocketLauncherData", order = 4)]
public class RocketLauncherData : WeaponData
{
	[Header("데미지 반경")]
	public float damageRadius = 4.0f;
}
