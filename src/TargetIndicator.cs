/*
 * Keeps a UI pointer over a tracked scene object. Each frame it projects a point above the object
 * to screen space and clamps it inside screen bounds inset by half the pointer image. It also
 * decides whether the target is off screen. When off screen, the pointer shows and rotates outward
 * from the screen centre. When on screen, it sits over the target with its image hidden. Show must
 * run before tracking starts, because it sets the target, the height offset and the min/max
 * bounds. A coroutine fades the image in and again whenever the on/off-screen state flips.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Simple example of an arrow which always points to a target in the scene.</summary>
public class TargetIndicator : MonoBehaviour {
    #region Variables

    protected RectTransform pointerRectTransform;

    protected Image mainImage;


    public GameObject syncObject {
        get; set;
    }
    #endregion

    #region Protected methods

    protected float heightOffset;
    protected Vector3 screenCenter;
    protected Vector2 min = Vector2.zero;
    protected Vector2 max = Vector2.zero;
    protected bool isPreOffScreen;
    protected Color invisible = new Color(1f, 0f, 0f, 0f);

    /// <summary>
    /// The screen centre is cached once here, so it does not follow a later change of resolution.
    /// </summary>
    public virtual void Awake() {

        screenCenter.Set(Screen.width * 0.5f, Screen.height * 0.5f, 0);

        pointerRectTransform = GetComponent<RectTransform>();

        mainImage = transform.Find("Pointer").GetComponent<Image>();
    }

    protected virtual void LateUpdate() {
        // Without a target, the pointer stays where it last was.
        if (syncObject == null) return;

        Vector3 pointPosition = syncObject.transform.position;
        pointPosition.y = pointPosition.y + GetHeightOffset();

        var screenPoint = Camera.main.WorldToScreenPoint(pointPosition);
        // Behind the camera (negative depth) the projection comes out mirrored through the
        // centre: it is turned back and moved out to the margins, always off screen.
        bool isBehind = screenPoint.z < 0;
        if (isBehind) {
            Vector3 away = screenCenter - screenPoint;
            away.z = 0;
            // The scale factor is the smaller of the x and y ratios, so the point lands on the
            // nearer edge. E.g. away = (100, 0): the y ratio divides by zero and gives infinity,
            // so Min takes the x ratio.
            screenPoint = screenCenter + away * Mathf.Min((max.x - screenCenter.x) / Mathf.Abs(away.x), (max.y - screenCenter.y) / Mathf.Abs(away.y));
        }
        screenPoint.x = Mathf.Clamp(screenPoint.x, min.x, max.x);
        screenPoint.y = Mathf.Clamp(screenPoint.y, min.y, max.y);
        
        // Comparing with <= and >= means a point clamped onto a bound counts as off screen.
        bool isOffScreen = isBehind || screenPoint.x <= min.x || screenPoint.x >= max.x || screenPoint.y <= min.y || screenPoint.y >= max.y;

        SwitchOffScreen(isOffScreen, screenPoint);
    }

    protected void SwitchOffScreen(bool isOffScreen, Vector3 targetPositionScreenPoint) {

        // Only a change of state restarts the fade. The previous fade coroutine is stopped first,
        // so only one runs through the shared routine field.
        if(isOffScreen != isPreOffScreen) {
            if(routine != null) {
                StopCoroutine(routine);
            }
            routine = StartCoroutine(ChangeImage());
        }

        isPreOffScreen = isOffScreen;

        if (isOffScreen) {
            RotatePointerTowardsTargetPosition();
            mainImage.enabled = true;
        } else {
            pointerRectTransform.localEulerAngles = Vector3.zero;
            mainImage.enabled = false;
        }

        pointerRectTransform.position = targetPositionScreenPoint;
    }

    /// <summary>
    /// Starts fully transparent and fades to opaque over 0.5 s. The colour set here is red with
    /// zero alpha.
    /// </summary>
    protected System.Collections.IEnumerator StartImage() {
        mainImage.color = invisible;
        mainImage.DOFade(1f, 0.5f);
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Fades out over 0.5 s, then back in over 0.5 s, giving a one-second blink on each state
    /// change.
    /// </summary>
    protected System.Collections.IEnumerator ChangeImage() {
        mainImage.DOFade(0f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        mainImage.DOFade(1f, 0.5f);
        yield return new WaitForSeconds(0.5f);
    }

    public static float GetAngleFromVectorFloat(Vector3 dir) {
        dir = dir.normalized;
        // Atan2 gives -180..180 degrees, and negative values are moved into 0..360. E.g. (0, -1)
        // gives -90, which becomes 270.
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        if (angle < 0)
            angle += 360;

        return angle;
    }


    protected void RotatePointerTowardsTargetPosition() {
        // Takes the direction from screen centre to the pointer and subtracts 90. A target to the
        // right (0°) gives -90, and one straight up gives 0.
        float angle = GetAngleFromVectorFloat(pointerRectTransform.position - screenCenter) - 90;
        pointerRectTransform.localEulerAngles = new Vector3(0, 0, angle);
    }

    /// <summary>
    /// Tries a skinned mesh, then a mesh renderer, then a box collider, each searched in children.
    /// The first found supplies twice its bounds' y extent. If none is found the height is 0, so
    /// the pointer sits at the object's pivot.
    /// </summary>
    protected float GetObjectHeight(GameObject meshObject) {
        SkinnedMeshRenderer skinnedMesh = meshObject.GetComponentInChildren<SkinnedMeshRenderer>();
        if (skinnedMesh != null) {
            return skinnedMesh.bounds.extents.y * 2f; //get height
        }

        MeshRenderer meshRenderer = meshObject.GetComponentInChildren<MeshRenderer>();
        if (meshRenderer != null) {
            return meshRenderer.bounds.extents.y * 2f; //get height
        }

        BoxCollider boxCollider = meshObject.GetComponentInChildren<BoxCollider>();
        if (boxCollider != null) {
            return boxCollider.bounds.extents.y * 2f; //get height
        }

        return 0f;
    }

    protected float GetHeightOffset() {
        // Scales the height by the camera's field of view. E.g. FOV 60 gives 0.6, so the offset is
        // heightOffset × 1.6.
        float offset = Camera.main.fieldOfView * 0.01f;
        return heightOffset * (1 + offset);
    }

    protected Coroutine routine;


    #endregion

    #region Public methods

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void Show(GameObject syncObject) {
        gameObject.SetActive(true);
        this.syncObject = syncObject;

        heightOffset = GetObjectHeight(this.syncObject);

        // The bounds are inset by half the pointer image. E.g. a 64 px wide image on a 1080 px
        // screen gives x limits of 32 and 1048.
        min.x = mainImage.GetPixelAdjustedRect().width / 2;
        max.x = Screen.width - min.x;

        min.y = mainImage.GetPixelAdjustedRect().height / 2;
        max.y = Screen.height - min.y;


        var enemy = this.syncObject.GetComponentInChildren<Enemy>();

        if(enemy == null) {
            enemy = this.syncObject.GetComponentInParent<Enemy>();
        }



        // The start fade is stored in routine, so a state flip in SwitchOffScreen can stop it.
        routine = StartCoroutine(StartImage());
    }

    #endregion
}
