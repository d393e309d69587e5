/*
 * Component whose Start and Update bodies are empty, so it adds no per-frame behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.mec;

public class AttackWeaponSpot : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
    }
}
