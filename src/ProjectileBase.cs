/*
 * Base for projectiles: DoAction stores either a target transform or a fixed position and sets
 * update, which subclasses check in FixedUpdate before moving. The base methods do nothing more.
 */
using UnityEngine;
using DG.Tweening;

public class ProjectileBase : MonoBehaviour
{
    protected bool update;
    protected Transform target;
    protected Vector3 targetPos = Vector3.zero;

    protected virtual void Start()
    {
    }

    public virtual void DoAction(Transform target)
    {
        this.target = target;
        update = true;
    }

    public virtual void DoAction(Vector3 pos)
    {
        this.targetPos = pos;
        update = true;
    }

    protected virtual void FixedUpdate()
    {
        if (!update)
            return;
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {

    }
}
