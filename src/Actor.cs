/*
 * Base component for game characters: it finds named bones, tracks health with an on-screen bar,
 * runs hit reactions, death, ragdoll physics, and a walk-then-attack routine. Awake reads the
 * bones and the Task component, and Start takes the inspector health as the maximum and caches the
 * Animator, NavMeshAgent and CharacterController. Damage goes through CalculateDamage, which
 * chooses between OnDead and OnDamage. OnDead runs the registered listeners, switches to physics,
 * may check the game-end rule, and hides the object four seconds later. The static OnMoveAttack
 * starts Move, whose coroutine walks to the target and then hands over to the repeating attack
 * coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Actor : MonoBehaviour
{
 /// <summary>
 /// Start copies this into maxHealth, so the inspector value of health is the starting maximum and
 /// any inspector value of maxHealth is overwritten.
 /// </summary>
 public int health = 1;
 public int maxHealth = 1;
 public float speed = 1;
 public Vector3 hudOffset = Vector3.zero;
 public int attackDamage = 1;
 public float attackDelay = 1;

 public float spawnDelay;
 [HideInInspector] public float currentSpawnTime;
 public Animator animator;
 public UnityEngine.AI.NavMeshAgent agent;
 public UnityEngine.CharacterController CC;
 public bool ImmediatelyStart;

 [HideInInspector] public Task task;
 [HideInInspector] public float startRotationY;
 /// <summary>
 /// Created on the first non-lethal hit by AddHPBar, moved to the head's screen position in Update,
 /// and destroyed by RemoveHPBar.
 /// </summary>
 protected GameObject hpBarInst;
 protected bool isHit;
 protected GameObject leftHandItemInst;
 protected GameObject rightHandItemInst;
 protected GameObject headItemInst;
 protected Transform head;
 protected Transform rightHand;
 protected Transform leftHand;
 protected Transform rightFoot;
 protected Transform leftFoot;
 protected Transform chest;

 /// <summary>
 /// Ragdoll bodies, filled by GenerateRigidbodys and switched between animation and physics by
 /// CreateRegdoll and SetActiveAI.
 /// </summary>
 public List<Rigidbody> rigidbodys;
 /// <summary>
 /// Set at the end of OnDead so that later calls return at once.
 /// </summary>
 protected bool isDead;

 public bool IsHit
 {
  get { return isHit; }
 }

 public bool IsLive
 {
  get { return health > 0; }
 }

 public Vector3 HUDPivot
 {
  // Needs the head bone found by ReadBody; unlike Update, there is no fallback to the actor's own
  // position.
  get { return head.position + hudOffset; }
 }

 public GameObject LeftHandItemInst
 {
  get { return leftHandItemInst; }
  set { leftHandItemInst = value; }
 }

 public GameObject RightHandItemInst
 {
  get { return rightHandItemInst; }
  set { rightHandItemInst = value; }
 }

 public GameObject HeadItemInst
 {
  get { return headItemInst; }
  set { headItemInst = value; }
 }

 public Transform Head
 {
  get { return head; }
 }

 public Transform RightHand
 {
  get { return rightHand; }
 }

 public Transform LeftHand
 {
  get { return leftHand; }
 }

 public Transform RightFoot
 {
  get { return rightFoot; }
 }

 public Transform LeftFoot
 {
  get { return leftFoot; }
 }

 public Transform Chest
 {
  get { return chest; }
 }

 /// <summary>
 /// Names are lowercased before matching, so "Hand_L" and "hand_l" both match, and two bone naming
 /// schemes are accepted. When several children match, the last one wins, and a bone that matches
 /// nothing stays null.
 /// </summary>
 protected virtual void ReadBody()
 {
  Transform[] childs = transform.GetComponentsInChildren<Transform>();
  for (int loop = 0; loop < childs.Length; loop++)
  {
   switch (childs[loop].gameObject.name.ToLower())
   {
    case "head":
     head = childs[loop];
     break;
    case "hand_l":
    case "hand.l":
     leftHand = childs[loop];
     break;
    case "hand_r":
    case "hand.r":
     rightHand = childs[loop];
     break;
    case "ball_l":
    case "toe.l":
     leftFoot = childs[loop];
     break;
    case "ball_r":
    case "toe.r":
     rightFoot = childs[loop];
     break;
    case "spine_03":
    case "spine.003":
     chest = childs[loop];
     break;
   }
  }
 }

 public bool IsNPC()
 {
  // Compares exact runtime types, so it is true only for a plain NPC and false for Enemy, FlyEnemy
  // and Boss.
  return GetType() != typeof(Enemy) && GetType() == typeof(NPC) && GetType() != typeof(FlyEnemy);
 }

 public bool IsEnemy()
 {
  // Exact type check, so Boss and FlyEnemy return false.
  return GetType() == typeof(Enemy);
 }

 public bool IsFlyEnemy()
 {
  return GetType() == typeof(FlyEnemy);
 }

 #region MonoBehaviour
 protected virtual void OnEnable()
 {
 }

 protected virtual void OnDisable()
 {
 }

 protected virtual void OnDestroy()
 {
 }

 protected virtual void Awake()
 {
  ReadBody();
  task = GetComponent<Task>();
  startRotationY = transform.rotation.eulerAngles.y;
  // Only when the Task component is exactly TaskType001 is the stored facing turned back by half a
  // turn.
  if (task && task.GetType() == typeof(TaskType001)) startRotationY -= 180;
 }

 protected virtual void Start()
 {
  maxHealth = health;
  animator = GetComponentInChildren<Animator>();
  agent = GetComponentInChildren<UnityEngine.AI.NavMeshAgent>();
  CC = GetComponentInChildren<CharacterController>();
 }

 protected virtual void Update()
 {
  // The bar follows the head plus hudOffset in screen space, or the actor's own position when no
  // head bone was found. It is removed once health reaches zero or below.
  if (hpBarInst != null)
  {
   if (!IsLive)
   {
    RemoveHPBar(this);
   }
   else
   {
    if (head)
    {
     Vector3 pos = Camera.main.WorldToScreenPoint(head.position + hudOffset);
     hpBarInst.transform.position = pos;
    }
    else
    {
     Vector3 pos = Camera.main.WorldToScreenPoint(transform.position + hudOffset);
     hpBarInst.transform.position = pos;
    }
   }
  }
 }

 protected virtual void LateUpdate()
 {
 }
 #endregion

 public Vector3 GetPosition()
 {
  // With root motion on, the animator's root position can differ from the transform during the
  // frame, so that value is preferred.
  if (animator != null && animator.applyRootMotion)
  {
   return animator.rootPosition;
  }
  else
  {
   return transform.position;
  }
 }

 /// <summary>
 /// Searches the object and its children, then its parents, and falls back to 1 when no capsule is
 /// found.
 /// </summary>
 public float GetRadius()
 {
  CapsuleCollider cc = GetComponentInChildren<CapsuleCollider>();
  if (cc == null)
  {
   cc = GetComponentInParent<CapsuleCollider>();
   if (cc == null)
    return 1;
  }

  return cc.radius;
 }

 public virtual void OnTriggerDamage(int damage)
 {
  if (CalculateDamage(false, damage))
  {
   OnDead(false);
  }
  else
  {
   OnDamage();
  }
 }

 /// <summary>
 /// Applies no damage itself: an actor already at zero health is killed with the game-end check,
 /// and any other actor gets the OnHit hook.
 /// </summary>
 public virtual void OnTriggerHit(GameUtil.HitData hit)
 {
  if (IsLive == false)
  {
   OnDead(true);
   return;
  }

  OnHit(hit);
 }

 public virtual void OnTriggerShot(RaycastHit hit)
 {
 }

 protected virtual void OnDamage()
 {
 }

 protected virtual void OnHit(GameUtil.HitData hit)
 {
 }

 /// <summary>
 /// Marks the actor as hit and stops the agent for 1.5 seconds. HitDir is the signed angle
 /// DeltaAngle returns, from -180 to 180; for example, facing 350 with a target angle of 10 gives
 /// 20.
 /// </summary>
 public IEnumerator RunHit(GameUtil.HitData hit)
 {
  isHit = true;
  if (agent)
   agent.isStopped = true;
  EvnoraFunc.OnDisableAnimation(animator);
  Vector3 dir = (hit.point - Camera.main.transform.position);
  dir.Normalize();
  float rot = Mathf.DeltaAngle(transform.eulerAngles.y, EvnoraFunc.HorizontalAngle(dir));
  animator.SetFloat("HitDir", rot);
  animator.Play("Hit Blend Tree");
  yield return new WaitForSeconds(1.5f);
  if (agent)
   agent.isStopped = false;
  isHit = false;
 }

 /// <summary>
 /// Health can go negative: with 3 health and 5 damage it becomes -2 and the method returns true,
 /// removing the bar. A non-lethal hit creates or updates the bar and plays the body-hit sound.
 /// headShot is only passed on to the damage display.
 /// </summary>
 public virtual bool CalculateDamage(bool headShot, int damage)
 {
  GameManager.Instance.UI.ShowDamage(headShot, damage, transform);
  health -= damage;

  if (health <= 0)
  {
   RemoveHPBar(this);
   return true;
  }

  AddHPBar(this);
  GameSound.Instance.PlaySoundBodyHit();
  return false;
 }

 public List<Action> OnDeadEvents = new List<Action>();

 private void TriggerDeadEvents()
 {
  // Delegates with a null Target, as static methods have, are skipped.
  foreach (Action action in OnDeadEvents)
  {
   if (action.Target != null)
   {
    action();
   }
  }
 }

 public virtual void OnDead(bool gameRuleChecked)
 {
  if (isDead)
   return;

  TriggerDeadEvents();

  // Path movement is turned off so that it does not keep moving the body.
  if (GetComponent<MovePath>() != null)
  {
   GetComponent<MovePath>().enabled = false;
  }

  GameEffect.Instance.PlayEnemyDeadEffect(transform, 0, Vector3.zero);
  CreateRegdoll();

  if (gameRuleChecked)
  {
   GameManager.Instance.CheckGameEndRule(GameManager.GameEndRuleType.CheckAllEnemy);
  }

  StartCoroutine(RunDeactive());

  isDead = true;
 }

 /// <summary>
 /// With a filled list, every body goes to gravity-driven physics and the animator is disabled so
 /// it stops posing the bones. Otherwise only the first Rigidbody found in the children is
 /// released.
 /// </summary>
 private void CreateRegdoll()
 {
  if (rigidbodys.Count > 0)
  {
   for (int loop = 0; loop < rigidbodys.Count; loop++)
   {
    rigidbodys[loop].isKinematic = false;
    rigidbodys[loop].useGravity = true;
   }

   animator.enabled = false;
   GameSound.Instance.PlaySoundMaleScreams();
  }
  else
  {
   if (!!GetComponentInChildren<Rigidbody>())
   {
    GetComponentInChildren<Rigidbody>().isKinematic = false;
    GetComponentInChildren<Rigidbody>().useGravity = true;
   }
  }
 }

 private IEnumerator RunDeactive()
 {
  ImmediatelyStart = true;
  yield return new WaitForSeconds(4);
  gameObject.SetActive(false);
 }

 /// <summary>
 /// True hands control to the animator with kinematic bodies; false hands it to physics. A call
 /// with the state already set, or with no animator, does nothing.
 /// </summary>
 public virtual void SetActiveAI(bool b)
 {
  if (animator == null)
  {
   return;
  }

  if (animator.enabled == b)
  {
   return;
  }

  for (int loop = 0; loop < rigidbodys.Count; loop++)
  {
   rigidbodys[loop].useGravity = !b;
   rigidbodys[loop].isKinematic = b;
  }

  animator.enabled = b;
  if (agent)
  {
   if (agent.enabled)
    agent.isStopped = !b;
  }
 }

 /// <summary>
 /// Only renderers on the object and its active children are toggled; colliders and scripts keep
 /// running.
 /// </summary>
 public void Show(bool show)
 {
  Renderer[] rendererArry = this.gameObject.GetComponentsInChildren<Renderer>();
  for (int i = 0; i < rendererArry.Length; i++)
  {
   rendererArry[i].enabled = show;
  }
 }

 /// <summary>
 /// Unity sends this when the CharacterController touches something during a move; it is passed on
 /// to the virtual hook.
 /// </summary>
 private void OnControllerColliderHit(ControllerColliderHit hit)
 {
  OnTriggerMoveCollision(hit);
 }

 protected virtual void OnTriggerMoveCollision(ControllerColliderHit hit)
 {
 }

 public virtual void SetAttackTarget(Transform t)
 {
 }

 public virtual Transform GetAttackTarget()
 {
  return null;
 }

 public void GenerateRigidbodys()
 {
  rigidbodys.Clear();
  rigidbodys.AddRange(transform.GetComponentsInChildren<Rigidbody>());
 }

 /// <summary>
 /// Each call starts its own coroutine; earlier ones keep running.
 /// </summary>
 public virtual void Move(Vector3 pos, float stopDistance)
 {
  StartCoroutine(RunPostMoveAttack(pos, stopDistance));
 }

 /// <summary>
 /// Waits while paused or during the last direction, and ends without attacking if the actor dies.
 /// The distance is measured horizontally. The actor turns at most 180 degrees a second and moves
 /// along its own forward axis, so it curves toward the target. Inside stopDistance it starts
 /// attacking.
 /// </summary>
 private IEnumerator RunPostMoveAttack(Vector3 pos, float stopDistance)
 {
  bool isMove = true;

  while (isMove)
  {
   if (GameManager.Instance.Paused)
   {
    yield return null;
   }
   else if (DirectManager.Instance.IsLastDirect)
   {
    yield return null;
   }
   else
   {
    if(IsLive == false)
    {
     yield break;
    }
    Vector3 dir = pos - transform.position;
    dir.y = 0;

    if (dir.magnitude >= stopDistance)
    {
     Quaternion to = Quaternion.LookRotation(dir);
     transform.rotation = Quaternion.RotateTowards(transform.rotation, to, 180 * Time.deltaTime);
     transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }
    else
    {
     isMove = false;
    }

    yield return null;
   }
  }

  OnStandAttack();
 }

 public void AddHPBar(Actor owner)
 {
  if (hpBarInst == null)
  {
   // The new bar grows from scale 0 to 1 over 0.25 seconds.
   hpBarInst = Instantiate(GameManager.Instance.UI.hpBarPrefab, GameManager.Instance.UI.hpBars);
   hpBarInst.transform.localScale = Vector3.zero;
   hpBarInst.transform.DOScale(1, 0.25f).SetEase(Ease.InQuart);
  }

  // For example, 3 health out of 4 slides the bar to 0.75; negative health is clamped to 0.
  float percent = (float)health / maxHealth;
  if (percent < 0) percent = 0;

  var slider = hpBarInst.GetComponent<Slider>();
  slider.DOValue(percent, 0.25f);
 }

 public void RemoveHPBar(Actor owner)
 {
  if (hpBarInst != null)
  {
   Destroy(hpBarInst);
  }
 }

 /// <summary>
 /// Root motion is turned off so that the coroutine's Translate, not the animation, moves the
 /// actor. If there is no HP box, the actor stays in Walking but does not move.
 /// </summary>
 public static void OnMoveAttack(Actor actor)
 {
  actor.animator.applyRootMotion = false;
  actor.animator.CrossFade("Walking", 0.05f, 0);

  HPBox h = GameManager.Instance.currentStage.GetBottomHPBox();
  if (h)
  {
   // The stop distance is the box width plus the scaled actor diameter plus 0.5. For example, box
   // size.x 1, radius 0.5 and scale 2 give 2 + 2.5 = 4.5.
   float boxSize = h.GetComponent<BoxCollider>().size.x * 2;
   float actorSize = actor.GetRadius() * 2 * actor.transform.localScale.x + 0.5f;
   actor.Move(h.transform.position, boxSize + actorSize);
  }
 }

 public void OnStandAttack()
 {
  StartCoroutine(RunAttack());
 }

 /// <summary>
 /// Takes the length of the "ZombieAttack" clip (0 if there is none) and replays the "Attack" state
 /// every attackDelay plus that length. For example, a delay of 1 and a 1.2 second clip give one
 /// attack every 2.2 seconds. The loop ends when the actor dies.
 /// </summary>
 private IEnumerator RunAttack()
 {
  float attackMotionTime = 0;
  var clips = animator.runtimeAnimatorController.animationClips;

  for (int loop = 0; loop < clips.Length; loop++)
  {
   string name = clips[loop].name;
   switch (name)
   {
    case "ZombieAttack":
     attackMotionTime = clips[loop].length;
     break;
   }
  }

  bool isAttack = true;
  while (isAttack)
  {
   if (GameManager.Instance.Paused)
   {
    yield return null;
   }
   else if (DirectManager.Instance.IsLastDirect)
   {
    yield return null;
   }
   else
   {
    if (!IsLive)
     yield break;

    // Layer -1 plays the first state with that name, and time 0 restarts it from the beginning.
    animator.CrossFade("Attack", 0.25f, -1, 0f);
    yield return new WaitForSeconds(attackDelay + attackMotionTime);
   }
  }
 }

 public virtual void OnGameStartEvent()
 {
  
 }
 
 public virtual void OnGameEndEvent()
 {
  
 }

 public enum ActorRole
 {
  None = -1,
  Enemy = 0,
  Citizen = 1,
  Protect = 2,
  Police = 3,
 }
}
