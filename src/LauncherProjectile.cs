/*
 * Attached to a bullet projectile object made for a rocket-launcher shot, this component remembers
 * the aimed hit position. On a particle collision it applies area damage around that position,
 * plus direct damage to a drone on or next to the collided object. It then clears the position so
 * later collisions do nothing. The object destroys itself seven seconds after it starts.
 */
using UnityEngine;

public class LauncherProjectile : MonoBehaviour
{
    private Vector3 hitPos;
    public Vector3 HitPos { get => hitPos; set => hitPos = value; }

    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject, 7.0f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnParticleCollision(GameObject other)
    {
        // This is an exact type match, so a subclass of RocketLauncherData would not pass. A zero
        // HitPos means the shot is already spent.
        if(WeaponManager.Instance.WeaponData.GetType() == typeof(RocketLauncherData) && HitPos != Vector3.zero)
        {
            RocketLauncherData data = WeaponManager.Instance.WeaponData as RocketLauncherData;
            // Only the first particle collision applies the area damage: HitPos is cleared below.
            GameManager.Instance.ExplosionDamage(null, HitPos, data.damageRadius, data.damage);

            Drone otherDrone = FindDron(other);
            if (otherDrone != null)
            { 
                otherDrone.CalculateDamage(data.damage);
            }
            HitPos = Vector3.zero;
        }
    }

    /// <summary>
    /// Looks in the object and its children first, then in the direct parent, and returns null if
    /// neither has a Drone.
    /// </summary>
    Drone FindDron(GameObject other)
    {
        Drone drone = null;     
        if (other != null)
        {
            if (other.GetComponentInChildren<Drone>() != null)
            {        
                drone = other.GetComponentInChildren<Drone>();
            }

            if (drone == null && other.transform.parent != null && other.transform.parent.GetComponent<Drone>() != null)
            {   
                drone = other.transform.parent.GetComponent<Drone>();
            }
        }

        return drone;
    }

    /// <summary>
    /// If BulletProjectile.CreateBulletProjectile returns null, nothing is added.
    /// </summary>
    public static void CreateLauncherProjectile(Vector3 hit)
    {
        GameObject go = BulletProjectile.CreateBulletProjectile(hit);
        if (go != null)
        { 
            LauncherProjectile lp = go.AddComponent<LauncherProjectile>();
            if (lp != null)
            {
                // A hit at exactly Vector3.zero is indistinguishable from the spent state, so such
                // a shot applies no damage.
                lp.HitPos = hit;
            }
        }
    }
}
