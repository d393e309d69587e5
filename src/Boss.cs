/*
 * Extends Enemy with one prefab field, and every override only calls the base, so a Boss acts as
 * an Enemy, except that exact-type checks such as IsEnemy return false for it.
 */
using UnityEngine;

public class Boss : Enemy
{
  public GameObject swordWaveEffectPrefab;

  protected override void Awake()
  {
    base.Awake();
  }

  protected override void Start()
  {
    base.Start();
  }

  protected override void Update()
  {
    base.Update();
  }

  protected override void LateUpdate()
  {
    base.LateUpdate();
  }

  protected override void OnTriggerMoveCollision(ControllerColliderHit hit)
  {
    base.OnTriggerMoveCollision(hit);
  }

  public override void SetAttackTarget(Transform t)
  {
    base.SetAttackTarget(t);
  }

  public override Transform GetAttackTarget()
  {
    return base.GetAttackTarget();
  }
}
