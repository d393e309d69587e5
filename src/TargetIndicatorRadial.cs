/*
 * Variant of the target pointer used in sniper mode. It bounds the pointer by a circle around the
 * screen centre instead of the screen edges. Outside sniper mode it runs the base tracking but
 * hides the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetIndicatorRadial : TargetIndicator {
    [SerializeField]
    private float scopeRadiusRatio = 0.7f;

    private float scopeRadius;

    public override void Awake() {
        base.Awake();

        // E.g. a 1080 px wide screen with ratio 0.7 gives a 378 px radius.
        scopeRadius = Screen.width * 0.5f * scopeRadiusRatio;
    }

    protected override void LateUpdate() {
        if(GameManager.Instance.gameController.DSniperMode==GameController.SniperMode.SNIPER_MODE_NONE) {
            base.LateUpdate();
            mainImage.enabled = false;
            return;
        }

        if (syncObject == null) return;
        mainImage.enabled = true;

        Vector3 pointPosition = syncObject.transform.position;
        pointPosition.y = pointPosition.y + GetHeightOffset();

        var screenPoint = Camera.main.WorldToScreenPoint(pointPosition);
        // Behind the camera (negative depth) the projection comes out mirrored through the
        // centre: it is turned back, and the target counts as outside the scope.
        bool isBehind = screenPoint.z < 0;
        screenPoint.z = 0;

        Vector3 fromOriginToObject = screenPoint - screenCenter;
        // For a point behind the camera, the offset is flipped, and the test below treats the
        // target as out of radius.
        if (isBehind) fromOriginToObject = -fromOriginToObject;

        float distance = fromOriginToObject.magnitude;


        bool isOutOfRadius = isBehind || distance > scopeRadius;
        if (isOutOfRadius) {
            // Moves the point onto the scope circle, keeping its direction.
            fromOriginToObject = fromOriginToObject * scopeRadius / distance;
        }

        // Half the inset screen height. The point is kept within this distance above or below the
        // centre.
        float yRange = (max.y - min.y) * 0.5f;

        bool isOutYRange = Mathf.Abs(fromOriginToObject.y) > yRange;
        if (isOutYRange) {
            // Multiplying by scopeHeight/scopeRadius comes to a factor of yRange/|y|. E.g. y = 500
            // with yRange = 400 scales the offset by 0.8, keeping its direction.
            float scopeHeight = scopeRadius * yRange / Mathf.Abs(fromOriginToObject.y);
            fromOriginToObject = fromOriginToObject * scopeHeight / scopeRadius;
        }


        bool isOffScreen = isOutOfRadius || isOutYRange;

        // The point is placed back in absolute screen space before SwitchOffScreen positions and
        // rotates the pointer.
        screenPoint = screenCenter + fromOriginToObject;
        SwitchOffScreen(isOffScreen, screenPoint);

    }
}
