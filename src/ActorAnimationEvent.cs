/*
 * Turns an actor's attack moments into game effects: a melee ray that damages HPBox and
 * CastleHitObject targets, and a projectile launch for flying enemies that flies at the main
 * camera. Both handlers do nothing while owner is unassigned.
 */
using UnityEngine;

public class ActorAnimationEvent : MonoBehaviour
{
    public Actor owner;
    
    protected void OnActorAttack()
    {
        if (owner == null )
            return;

        // RaycastAll returns every collider within 10 units along the owner's facing, starting at
        // the right hand, so every target on that line takes damage, not only the nearest.
        RaycastHit[] hits = Physics.RaycastAll(owner.RightHand.position,owner.transform.forward,10);
        foreach(RaycastHit hit in hits)
        {
            HPBox hpBox = hit.collider.gameObject.GetComponentInParent<HPBox>();
            if (hpBox)
                hpBox.CalculateDamage(owner,owner.attackDamage);

            CastleHitObject castleHit = hit.collider.gameObject.GetComponentInParent<CastleHitObject>();
            if (castleHit)
                castleHit.CalculateDamage(owner, owner.attackDamage);

        }
    }

    protected void OnFlyProjectileAttack()
    {
        if (owner == null)
            return;

        if (!owner.IsFlyEnemy())
            return;

        FlyEnemy flyEnemy = (FlyEnemy)owner;
        GizmoPosition gizmoPosition = flyEnemy.GetComponentInChildren<GizmoPosition>();
        GameObject projectile = Instantiate(flyEnemy.projectilePrefab);
        // Spawns one unit ahead of the GizmoPosition child, since forward is a unit vector, and
        // copies that child's rotation.
        projectile.transform.position = gizmoPosition.transform.position + gizmoPosition.transform.forward;
        projectile.transform.rotation = gizmoPosition.transform.rotation;

        if (projectile.GetComponent<ParticleCollisionInstance>() != null)
        {
            GameUtil.HitData hit = new GameUtil.HitData();
            hit.point = Camera.main.transform.position;
            // Moves the projectile linearly to the camera's current position over 3.5 seconds, and
            // the hit point is that same position.
            projectile.GetComponent<ParticleCollisionInstance>().DOTweenMove(Camera.main.transform.position, 3.5f, DG.Tweening.Ease.Linear, hit);
        }
    }
}
