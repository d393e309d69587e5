/*
 * Flies a homing rocket. After DoAction, each physics step drives it forward at a fixed speed and
 * turns it toward a target transform or position. On its first collision it spawns an explosion at
 * the contact point and shakes the main camera unless a shake is already playing. It then applies
 * rocket-launcher area damage there and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class RocketLauncherProjectile : ProjectileBase
{
    public float turn = 10f;
    public float velocity = 250f;

    protected Rigidbody rb;
    public GameObject explosion;
    
    protected override void Start()
    {
        base.Start();

        rb = GetComponent<Rigidbody>();
    }

    public override void DoAction(Transform target)
    {
        base.DoAction(target);
    }

    public override void DoAction(Vector3 pos)
    {
        base.DoAction(pos);
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (!update)
            return;

        // Velocity follows the current facing every step, so the path bends only through the
        // rotation below.
        rb.velocity = transform.forward * velocity;

        if (target != null)
        {
            // A live target overrides any stored position and is re-read every step, so the rocket
            // tracks a moving transform.
            targetPos = target.position;
        }

        var targetRotation = Quaternion.LookRotation(targetPos - transform.position);

        // turn caps the rotation per physics step in degrees; with the default 10, a target behind
        // the rocket takes about 18 steps to face.
        rb.MoveRotation(Quaternion.RotateTowards(transform.rotation, targetRotation, turn));
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);

        var explosionInst = Instantiate(explosion);
        explosionInst.transform.position = collision.contacts[0].point;

        // The shared tweener keeps shakes from several explosions from stacking.
        if (EvnoraFunc.cameraTweener == null || !EvnoraFunc.cameraTweener.IsPlaying())
        {
            EvnoraFunc.cameraTweener = Camera.main.transform.DOShakePosition(0.5f, 1f, 10000, 3f, false, true).SetUpdate(UpdateType.Late, true);
        }

        // The as cast yields null for other weapon data, which skips damage but still destroys the
        // rocket.
        RocketLauncherData data = WeaponManager.Instance.WeaponData as RocketLauncherData;
        if (data != null)
        {
            GameManager.Instance.ExplosionDamage(null, collision.contacts[0].point, data.damageRadius, data.damage);
        }

        Destroy(gameObject);
    }
}
