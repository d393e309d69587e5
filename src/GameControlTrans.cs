/*
 * Pans this object on the horizontal plane from drag deltas and changes the main camera's distance
 * along its local offset, using sensitivity and limits copied from GameController at Start.
 */
using UnityEngine;
using uTools;
// EasyTouch
using HedgehogTeam.EasyTouch;

public class GameControlTrans : MonoBehaviour
{
    /// <summary>
    /// These defaults apply only when no GameController is present.
    /// </summary>
    private float transSensi = 1;

    private float minCameraDistance = 40;
    private float maxCameraDistance = 60;
    private float maxTransDistance = 30;

    private GameObject mainCamera;

    void Start()
    {
        GameController gameController = GetComponent<GameController>();

        // 感度を反映させる
        if (gameController)
        {
            transSensi = gameController.transSensi;
            minCameraDistance = gameController.cameraDistance.x;
            maxCameraDistance = gameController.cameraDistance.y;
            maxTransDistance = gameController.maxTransDistance;
        }

        // Looked up once. Without a tagged camera, UpdateCameraDistance does nothing.
        mainCamera = GameObject.FindWithTag("MainCamera");
    }

    void Update()
    {
    }

    public void UpdateCameraDistance(float delta)
    {
        if (mainCamera)
        {
            // Scales the local position so its direction is kept and only its length changes. For
            // example, with distance 50 and delta 15, the result is clamped to 60, a scale of 1.2.
            float distance = mainCamera.transform.localPosition.magnitude;
            float nextDistance = Mathf.Clamp(delta + distance, minCameraDistance, maxCameraDistance);

            mainCamera.transform.localPosition *= nextDistance / distance;
        }
    }

    public void UpdateTranslate(Vector2 trans)
    {
        // Dividing by screen size makes a drag across the full screen move 0.3 × transSensi units,
        // opposite to the drag along local axes.
        transform.Translate(Vector3.left * trans.x * transSensi * 0.3f / Screen.width);
        transform.Translate(Vector3.back * trans.y * transSensi * 0.3f / Screen.height);

        Vector3 position = transform.position;

        // クランプ
        float y = position.y;
        // Clamps only the horizontal distance from the world origin and keeps the height. For
        // example, x 30 and z 40 give 50, which exceeds 30, so the position is scaled by 0.6 to
        // (18, y, 24).
        position.y = 0;
        float distance = position.magnitude;
        if (distance > maxTransDistance)
        {
            position *= maxTransDistance / distance;
            position.y = y;

            transform.position = position;
        }
    }
}
