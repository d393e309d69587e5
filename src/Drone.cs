/*
 * A destructible drone that visits GameManager's enemies in list order, flying to each enemy's
 * position plus offset and wrapping back to the first. It holds still while the game is paused,
 * while DirectManager reports IsLastDirect, or while no enemies remain. When destroyed it plays an
 * effect, releases any drop object and awards gold.
 */
using UnityEngine;
using UnityEngine.UI;

public class Drone : StaticObject
{
    public Vector3 offset = Vector3.zero;
    public DropObject dropObj;
    public float speed;
    public float rotationSpeed;
    public int gold;

    int index = 0;
    bool reachedDestination = false;
    Vector3 destination;

    public override void OnTriggerHit(GameUtil.HitData hit)
    {
    }

    public override void OnValidate()
    {
    }

    /// <summary>
    /// Returns true only on the hit that brings health to zero or below, and that hit also
    /// deactivates the drone.
    /// </summary>
    public override bool CalculateDamage(int damage)
    {
        health -= damage;
        if (health <= 0)
        {
            GameEffect.Instance.PlayDeadEffect(transform);

            if (dropObj)
                dropObj.Drop();

            // 돈을 획득한다.
            if(gold > 0)
            {
                GameManager.Instance.UI.GetCoins(gold, this.transform.position);
            }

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

        if(GameManager.Instance.enemys.Count <= 0)
            return;

         // set destination
        if (destination == Vector3.zero)
            SetDestination(GameManager.Instance.enemys[index].GetPosition());

        if (reachedDestination)
        {
            Next();
            SetDestination(GameManager.Instance.enemys[index].GetPosition());
        }

        if (transform.position != destination)
        {
            Vector3 destinationDirection = destination - transform.position;

            // Height is ignored, so the drone arrives when it is within one unit horizontally.
            destinationDirection.y = 0f;
            float destinationDistance = destinationDirection.magnitude;

            if (destinationDistance >= 1f)
            {
                reachedDestination = false;
                Quaternion targetRotation = Quaternion.LookRotation(destinationDirection);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
                // Moves along the drone's own facing while it turns at rotationSpeed degrees per
                // second, so its path curves toward the target instead of running straight.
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
        index++;
        // Wraps to 0: with 3 enemies the index runs 0, 1, 2, 0.
        if(index >= GameManager.Instance.enemys.Count)
        {
            index = 0;
        }
    }
}
