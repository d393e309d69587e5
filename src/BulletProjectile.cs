/*
 * Spawns the current weapon's projectile prefab from a point below the main camera, aimed at a
 * given hit point. During fever time the weapon's fever prefab is used if it has one, otherwise
 * the normal prefab.
 */
using UnityEngine;
using DG.Tweening;
using com.mec;

public class BulletProjectile : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    public static Vector3 MuzzlePos
    {
        get
        {
            // The offset is along world up, so the muzzle sits five units straight below the
            // camera whatever the camera's tilt, and it is recomputed on each access.
            return Camera.main.transform.position - Vector3.up * 5;
        }
    }

    public static GameObject CreateBulletProjectile(Vector3 hit)
    {
        // A missing fever prefab falls through to the normal prefab rather than returning nothing.
        if (GameManager.Instance.IsFeverTime && WeaponManager.Instance.WeaponData.feverProjectile != null)
        {
            return Instantiate(WeaponManager.Instance.WeaponData.feverProjectile, MuzzlePos, Quaternion.LookRotation(hit - MuzzlePos));
        }
        else
        {
            if (WeaponManager.Instance.WeaponData.bulletProjectile == null)
            {
                // Callers get null when the weapon has no normal prefab and must check for it.
                return null;
            }
            return Instantiate(WeaponManager.Instance.WeaponData.bulletProjectile, MuzzlePos, Quaternion.LookRotation(hit - MuzzlePos));
        }
    }
}
