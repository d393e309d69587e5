/*
 * Enemy actor that can climb, start a walk-to-attack or stand attack when the game starts, add its
 * points on death, and swap to a dead material.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Enemy : NPC
{
  /// <summary>
  /// Added to the stage points once, in OnDead.
  /// </summary>
  public int point = 1;
  public bool climbing;
  public bool attack;
  public bool standAttack;
  public bool climbingStandAttack;
  public bool explosion;
  public GameObject projectilePrefab;

  protected override void Awake()
  {
    base.Awake();
  }

  protected override void Start()
  {
    base.Start();
  }

  /// <summary>
  /// The animSpeed parameter is set only when the controller has parameters. Climbing raises the
  /// actor by speed units a second while the game is not paused.
  /// </summary>
  protected override void Update()
  {
    base.Update();

    if (animator.parameterCount > 0)
      animator.SetFloat("animSpeed", speed);

    if (IsLive == false)
      return;

    if (!GameManager.Instance.Paused)
    {
      if (climbing)
      {
        transform.position = new Vector3(transform.position.x, transform.position.y + speed * Time.deltaTime, transform.position.z);
      }
    }
  }

  protected override void LateUpdate()
  {
    base.LateUpdate();
  }

  protected override void OnTriggerMoveCollision(ControllerColliderHit hit)
  {
    base.OnTriggerMoveCollision(hit);
  }

  public override void OnDead(bool gameRuleChecked)
  {
    // The base sets isDead, so this guard keeps a second call from adding points again.
    if (isDead)
      return;

    base.OnDead(gameRuleChecked);

    Singleton<StageManager>.Instance.point += point;

    GameManager.Instance.UI.AddClearBarAmount();
    GameManager.Instance.UI.offScreenIndicatorManager.Remove(gameObject);

    StartCoroutine(RunDeadMaterial());
  }

  public override void Move(Vector3 pos, float stopDistance)
  {
    base.Move(pos, stopDistance);
  }

  public override void OnGameStartEvent()
  {
    base.OnGameStartEvent();
    // attack takes priority over standAttack; the walk waits spawnDelay first.
    if (attack)
      StartCoroutine(StartAttack());
    else if (standAttack)
      OnStandAttack();
  }

  public override void OnGameEndEvent()
  {
    base.OnGameEndEvent();
  }

  private IEnumerator StartAttack()
  {
    yield return new WaitForSeconds(spawnDelay);
    Actor.OnMoveAttack(this);
  }

  /// <summary>
  /// After 0.3 seconds, every material slot of the first skinned mesh gets its own new copy of the
  /// dead material, keeping the original slot count.
  /// </summary>
  private IEnumerator RunDeadMaterial()
  {
    yield return new WaitForSeconds(0.3f);
    SkinnedMeshRenderer smr = transform.GetComponentInChildren<SkinnedMeshRenderer>();
    var materials = new Material[smr.materials.Length];

    for (int loop = 0; loop < materials.Length; loop++)
    {
      materials[loop] = new Material(GameManager.Instance.deadMaterial);
      materials[loop].CopyPropertiesFromMaterial(GameManager.Instance.deadMaterial);
    }

    smr.materials = materials;
  }
}
