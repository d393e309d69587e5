/*
 * A destructible drone that moves back and forth along a fixed array of assigned enemy targets
 * instead of wrapping. It steers like the list-following drone: a zero destination means unset, it
 * arrives within one horizontal unit, and it holds still while paused or during IsLastDirect. When
 * destroyed it releases its drop object but gives no gold.
 */
using UnityEngine;
using UnityEngine.UI;

public class DroneEx : StaticObject
{
    public Vector3 offset = Vector3.zero;
    public DropObject dropObj;
    public float speed;
    public float rotationSpeed;
    public Enemy[] targets;
    
    int index = 0;
    bool reachedDestination = false;

    Vector3 destination;
    int droneDir;

    public override void OnTriggerHit(GameUtil.HitData hit)
    {
    }

    public override void OnValidate()
    {
    }

    public override bool CalculateDamage(int damage)
    {
        health -= damage;
        if (health <= 0)
        {
            GameEffect.Instance.PlayDeadEffect(transform);
            if (dropObj)
                dropObj.Drop();

            this.gameObject.SetActive(false);
            return true;
        }

        return false;
    }

    void SetDestination(Vector3 v)
    {
        destination = v + offset;
        reachedDestination = false;
    }

    void Update()
    {
        if (GameManager.Instance.Paused)
            return;

        if(DirectManager.Instance.IsLastDirect)
            return;

        // An empty targets array keeps the drone still.
        if(targets.Length == 0)
            return;
      
         // set destination
        if (destination == Vector3.zero)
            SetDestination(targets[index].GetPosition());

        if (reachedDestination)
        {
            Next();
            SetDestination(targets[index].GetPosition());
        }

        if (transform.position != destination)
        {
            Vector3 destinationDirection = destination - transform.position;

            destinationDirection.y = 0f;
            float destinationDistance = destinationDirection.magnitude;

            if (destinationDistance >= 1f)
            {
                reachedDestination = false;
                Quaternion targetRotation = Quaternion.LookRotation(destinationDirection);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
                transform.Translate(Vector3.forward * speed * Time.deltaTime);
            }
            else
            {
                reachedDestination = true;
            }
        }
    }

    void Next()
    {
        // With zero or one target the index never changes, so a single target is revisited in
        // place.
        if (targets.Length <= 1)
            return;

        // The index ping-pongs: droneDir 0 counts up and 1 counts down, so with 3 targets the
        // index goes 0, 1, 2, 1, 0, 1.
        if (index >= targets.Length -1)
            droneDir = 1;
        else if (index <= 0 )
            droneDir = 0;

        if (droneDir == 0)
            index ++ ;
        else
            index -- ;
    }
}
