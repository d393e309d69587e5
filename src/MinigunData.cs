/*
 * Minigun weapon data asset, adding a first-person view position offset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Minigun", menuName = "Scriptables/MinigunData", order = 4)]
public class MinigunData : WeaponData
{
	[Header("First Person View 위치")]
	public Vector3 positionFPS = new Vector3(0.0f, -0.4f, -0.5f);
}
