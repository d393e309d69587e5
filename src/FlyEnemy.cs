/*
 * Flying enemy that follows a chain of cubic Bezier routes and, in a separate loop, turns to the
 * camera and plays a projectile attack. Update starts one route coroutine at a time, gated by
 * coroutineAllowed. The attack loop sets isAttack, which holds the flight in place while the
 * attack clip plays.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class FlyEnemy : Enemy
{
  /// <summary>
  /// Each route needs at least four children, used in order as the curve's control points.
  /// </summary>
  public Transform[] routes;

  int routeToGo;

  /// <summary>
  /// Progress along the current route, from 0 to 1.
  /// </summary>
  float tParam;
  /// <summary>
  /// Cleared while a route runs, so that Update does not start a second one.
  /// </summary>
  bool coroutineAllowed;
  bool isAttack;

  protected override void Awake()
  {
    base.Awake();
  }

  protected override void Start()
  {
    base.Start();
    routeToGo = 0;
    tParam = 0f;
    coroutineAllowed = true;
  }

  protected override void Update()
  {
    base.Update();

    if (coroutineAllowed)
    {
      StartCoroutine(GoByTheRoute(routeToGo));
    }
  }

  private IEnumerator GoByTheRoute(int routeNumber)
  {
    coroutineAllowed = false;

    Vector3 p0 = routes[routeNumber].GetChild(0).position;
    Vector3 p1 = routes[routeNumber].GetChild(1).position;
    Vector3 p2 = routes[routeNumber].GetChild(2).position;
    Vector3 p3 = routes[routeNumber].GetChild(3).position;

    while (tParam < 1)
    {
      // While paused, a live enemy's rigidbody is made kinematic.
      if (GameManager.Instance.Paused)
      {
        if (GetComponentInChildren<Rigidbody>() && !isDead)
        {
          GetComponentInChildren<Rigidbody>().isKinematic = true;
        }

        yield return null;
      }
      else if (isAttack)
      {
        yield return null;
      }
      else
     {
        // On death the flight ends for good, since coroutineAllowed stays false, and gravity takes
        // over the body.
        if (isDead)
        {
          coroutineAllowed = false;
          if (GetComponentInChildren<Rigidbody>())
          {
            GetComponentInChildren<Rigidbody>().useGravity = true;
          }

          yield break;
        }

        // A route takes 1/speed seconds; a speed of 0.5 gives 2 seconds.
        tParam += Time.deltaTime * speed;

        // Cubic Bezier: t=0 gives p0, t=1 gives p3, and t=0.5 gives (p0 + 3p1 + 3p2 + p3) / 8.
        Vector3 B = Mathf.Pow(1 - tParam, 3) * p0 + 3 * Mathf.Pow(1 - tParam, 2) * tParam * p1 + 3 * (1 - tParam) * Mathf.Pow(tParam, 2) * p2 + Mathf.Pow(tParam, 3) * p3;
        // Faces the direction of travel, turning at most 360 degrees a second.
        Quaternion to = Quaternion.LookRotation(B - transform.position);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, to, 360 * Time.deltaTime);

        transform.position = B;
        yield return new WaitForEndOfFrame();
      }
    }

    tParam = 0;
    routeToGo++;

    // Wraps to the first route; with three routes the index goes 2, then 0.
    if (routeToGo > routes.Length - 1)
      routeToGo = 0;

    coroutineAllowed = true;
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
    if (isDead)
      return;

    base.OnDead(gameRuleChecked);
  }

  public override void OnGameStartEvent()
  {
    base.OnGameStartEvent();
    // Starts in addition to any attack the base starts from its flags.
    StartCoroutine(RunFlyAttack());
  }

  public override void OnGameEndEvent()
  {
    base.OnGameEndEvent();
  }

  /// <summary>
  /// Each cycle takes 0.5 seconds to turn, then the Projectile_Attack clip length, then
  /// attackDelay. The loop ends after the step in progress when the enemy dies.
  /// </summary>
  private IEnumerator RunFlyAttack()
  {
    var animator = GetComponentInChildren<Animator>();

    float attackAniTime = 0;
    var clips = animator.runtimeAnimatorController.animationClips;

    for (int loop = 0; loop < clips.Length; loop++)
    {
      string name = clips[loop].name;
      switch (name)
      {
        case "Projectile_Attack":
          attackAniTime = clips[loop].length;
          break;
      }
    }

    while (!isDead)
    {
      if (GameManager.Instance.Paused)
      {
        yield return null;
      }
      else
      {
        Quaternion to = Quaternion.LookRotation(Camera.main.transform.position - transform.position);
        transform.DORotateQuaternion(to, 0.5f);
        yield return new WaitForSeconds(0.5f);

        isAttack = true;
        animator.CrossFade("Projectile_Attack", 0.25f, -1, 0f);
        yield return new WaitForSeconds(attackAniTime);
        isAttack = false;
        animator.CrossFade("Idle", 0.25f, -1, 0f);

        yield return new WaitForSeconds(attackDelay);
      }
    }
  }
}
