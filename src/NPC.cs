/*
 * Non-hostile actor that can show a screen-space effect above its head from game start and ties
 * that effect's particles to its AI state.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class NPC : Actor
{
  public Transform attachLeftHand;
  public Transform attachLeftRight;
  public GameObject headMessageCanvasEffect;
  public Vector3 headMessageCanvasEffectOffset;

  /// <summary>
  /// Created in OnGameStartEvent, placed each LateUpdate.
  /// </summary>
  private GameObject headMessageCanvasEffectInst;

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

    // The offset is scaled by the ratio of camera FOV to FovBase; FOV 30 against a base of 60
    // halves it. Needs the head bone.
    if (headMessageCanvasEffectInst != null)
    {
      var fovScale = (Camera.main.fieldOfView / GameManager.Instance.gameController.FovBase);
      Vector3 offset = headMessageCanvasEffectOffset * fovScale;
      headMessageCanvasEffectInst.GetComponent<RectTransform>().position = Camera.main.WorldToScreenPoint(head.position + offset);
    }
  }

  public override void OnTriggerHit(GameUtil.HitData hit)
  {
    base.OnTriggerHit(hit);
  }

  public override void OnTriggerShot(RaycastHit hit)
  {
    base.OnTriggerShot(hit);
  }

  protected override void OnTriggerMoveCollision(ControllerColliderHit hit)
  {
    base.OnTriggerMoveCollision(hit);
  }

  public override void OnGameStartEvent()
  {
    base.OnGameStartEvent();

    if (headMessageCanvasEffect != null)
    {
      headMessageCanvasEffectInst = Instantiate(headMessageCanvasEffect, GameManager.Instance.allwaysVisible);
    }
  }

  public override void OnGameEndEvent()
  {
    base.OnGameEndEvent();
  }

  public override void SetActiveAI(bool b)
  {
    base.SetActiveAI(b);

    // This still runs when the base returns early, so the particles follow b even without an
    // animator.
    if (headMessageCanvasEffectInst)
    {
      if (b)
      {
        headMessageCanvasEffectInst.GetComponent<UIParticleSystem>().StartParticleEmission();
      }
      else
      {
        headMessageCanvasEffectInst.GetComponent<UIParticleSystem>().PauseParticleEmission();
      }
    }
  }
}
