/*
 * An object held in place until Drop releases it. After release it falls either by Rigidbody
 * gravity or at a fixed speed, damages enemies it strikes, and disappears after a set number of
 * contacts or on its first contact when it explodes. A radius above zero turns enemy hits into
 * area damage around the object. Objects tagged HPBox are ignored. Each trigger contact also runs
 * the CheckAllEnemy end-rule check.
 */
using UnityEngine;

public class DropObject : MonoBehaviour
{
    [Header("데미지")]
    public int damage = 999;
    [Header("떨어질때 동작")]
    public DropType dropType;
    [Header("반경 데미지를 할지 여부 0 이면 하지 않는다.")]
    public float radius;
    [Header("충돌 횟수 후 사라짐")]
    public int collisionCount = 1;

    public enum DropType
    {
        Physics,
        Freefall,
        FreefallExplosion        
    }

    [HideInInspector]
    public bool freefall = false;
    [HideInInspector]
    public bool explosion = false;

    int currentCollisionCount = 0;

    /// <summary>
    /// Enables the collider, starts the fall chosen by dropType, then detaches from the parent so
    /// the fall no longer follows whatever carried the object.
    /// </summary>
    public void Drop()
    {
        if (GetComponent<Collider>())
            GetComponent<Collider>().enabled = true;

        switch (dropType)
        {
            case DropType.Physics:
                {
                    if (GetComponent<Rigidbody>())
                        GetComponent<Rigidbody>().useGravity = true;
                }
                break;
            case DropType.Freefall:
                {
                    freefall = true;
                }
                break;
            case DropType.FreefallExplosion:
                {
                    freefall = true;
                    explosion = true;
                }
                break;
        }

        this.transform.SetParent(null);        
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.CompareTag("HPBox"))
        {
            return;
        }
        
        if(collision.transform.GetComponentInParent<Enemy>())
        {
            // Damage applies only above 1 unit per second of speed, and this line requires a
            // Rigidbody on the same object.
            if(this.GetComponent<Rigidbody>().velocity.magnitude > 1)
            {
                if(radius > 0)
                {
                    GameManager.Instance.ExplosionDamage(null, this.transform.position, radius, damage);
                }
                else
                {
                    collision.transform.GetComponentInParent<Enemy>().OnTriggerDamage(damage);
                }
            }

            // An enemy contact counts even when it is too slow to deal damage; contacts with other
            // objects do not count here.
            currentCollisionCount ++;
            
        }
        else
        {
            if(radius > 0)
            {
                GameManager.Instance.ExplosionDamage(null, this.transform.position, radius, damage);
            }
        }
     
            
        Vector3 hitPosition = collision.contacts[0].point;
        GameEffect.Instance.PlayCFXR_CollisionHitEffect(hitPosition, 0.5f);

        // Uses exact equality: the object is removed on the contact that reaches collisionCount,
        // or on the first contact when explosion is set.
        if (currentCollisionCount == collisionCount || explosion)
        {
            if (explosion)
                GameEffect.Instance.PlayCFXR_ExplosionEffect(this.transform);

            GameEffect.Instance.PlayDeadEffect(transform);
            this.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (freefall)
        {
            // Falls at a constant 6 units per second, independent of any Rigidbody.
            transform.position = new Vector3(transform.position.x, transform.position.y - 6.0f * Time.deltaTime, transform.position.z);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("HPBox"))
        {
            return;
        }

        // Every trigger counts once here and an enemy counts once more below. With collisionCount
        // 3, two enemy triggers (count 2, then 4) remove the object.
        currentCollisionCount ++;
            
        if(other.transform.GetComponentInParent<Enemy>())
        {	
            if(radius > 0)
            {            
                GameManager.Instance.ExplosionDamage(null, this.transform.position, radius, damage);
            }
            else
            {
                other.transform.GetComponentInParent<Enemy>().OnTriggerDamage(damage);
            }            

            currentCollisionCount ++;
        }
        
        Vector3 hitPosition = other.gameObject.GetComponent<Collider>().ClosestPointOnBounds(transform.position);
        GameEffect.Instance.PlayCFXR_CollisionHitEffect(hitPosition, 0.5f);

        if (currentCollisionCount >= collisionCount || explosion)
        {
            if (explosion)
                GameEffect.Instance.PlayCFXR_ExplosionEffect(this.transform);

            GameEffect.Instance.PlayDeadEffect(transform);
            this.gameObject.SetActive(false);
        }

        GameManager.Instance.CheckGameEndRule(GameManager.GameEndRuleType.CheckAllEnemy);
    }
}
