/*
 * Orbits the main camera around this object, which acts as the pivot: yaw turns the object itself,
 * while pitch and distance move the camera's local position on a circle in the object's local Y–Z
 * plane. Two input paths feed it. Stick deltas are applied by Update each frame while their
 * interpolator is still running. Timed moves (Set…Delta/To, MoveToNextView) are steered by Update
 * toward an absolute yaw, pitch or distance. Every path goes through IncreaseInterpolationFloat
 * instances created in Start, so Start must run before any public setter is called.
 */
using UnityEngine;

public class GameControlRotate : MonoBehaviour
{
	/// <summary>
	/// Selects how horizontal stick input turns the view; ROTATE_MODE_MAX only marks the end of the
	/// cycle in OnChangeRotateMode.
	/// </summary>
	public enum RotateMode
    {
        ROTATE_MODE_01,
        ROTATE_MODE_02,
        ROTATE_MODE_MAX,
    }
    
    float rotateSensi = 2.5f;
    float maxCameraAltitude = 45f;

    /// <summary>
    /// Pitch limits are in degrees; the minimum stays 0 unless a GameController supplies
    /// rotateAngleVertical.
    /// </summary>
    float minCameraAltitude;

    GameObject mainCamera;

    IncreaseInterpolationFloat horizontalDelta;
    IncreaseInterpolationFloat verticalDelta;

    IncreaseInterpolationFloat horizontalAngle;
    IncreaseInterpolationFloat verticalAngle;
    IncreaseInterpolationFloat cameraDistance;

    RotateMode dRotateMode = RotateMode.ROTATE_MODE_02;

    public float RotateSensi
    {
        get
        {
            return rotateSensi;
        }
        set
        {
            rotateSensi = value;
        }
    }

	// Use this for initialization
	void Start ()
    {
        {
	        GameController controller = GetComponent<GameController>();
	        if (controller)
	        {
	            minCameraAltitude = controller.rotateAngleVertical.x;
	            maxCameraAltitude = controller.rotateAngleVertical.y;
	        }
	
	        mainCamera = GameObject.FindWithTag("MainCamera");
	        horizontalDelta = new IncreaseInterpolationFloat();
	        verticalDelta = new IncreaseInterpolationFloat();
	        horizontalAngle = new IncreaseInterpolationFloat();
	        verticalAngle = new IncreaseInterpolationFloat();
	        cameraDistance = new IncreaseInterpolationFloat();
	
        }
    }
	

	// Update is called once per frame
	void Update ()
    {
		// 플레이어 회전값 처리
        if (!horizontalDelta.IsComplete())
        {
            // Stick deltas apply the current value before advancing it, whereas the timed angle
            // and distance paths below advance first and then apply.
            UpdateRotateHorizontal(horizontalDelta.Value);
            horizontalDelta.Update();
        }
        
        // 플레이어 회전값 처리
        if (!verticalDelta.IsComplete())
        {
            UpdateRotateVertical(verticalDelta.Value);
            verticalDelta.Update();
        }

        if (!horizontalAngle.IsComplete())
        {
            horizontalAngle.Update();
            UpdateHorizontalAngle(horizontalAngle.Value);
        }
        if (!verticalAngle.IsComplete()) 
        {
            verticalAngle.Update();
            UpdateVerticalAngle(verticalAngle.Value);
        }
        if (!cameraDistance.IsComplete())
        {
            cameraDistance.Update();
            UpdateCameraDistance(cameraDistance.Value);
        }
    }

    public RotateMode DRotateMode
    {
        get
        {
            return dRotateMode;
        }
    }

    public void OnChangeRotateMode()
    {
        // Cycles 01 → 02 → 01; reaching ROTATE_MODE_MAX wraps back, so the mode is never left on
        // the marker.
        dRotateMode++;
        if (dRotateMode == RotateMode.ROTATE_MODE_MAX)
        {
            dRotateMode = RotateMode.ROTATE_MODE_01;
        }
    }
    

    void UpdateRotateHorizontal(float delta)
    {
        switch (DRotateMode)
        {
            case RotateMode.ROTATE_MODE_01:
                UpdateRotateHorizontalWithMapCenter(delta);
                break;

            case RotateMode.ROTATE_MODE_02:
                UpdateRotateHorizontalWithCamera(delta);
                break;
        }
    }

    void UpdateRotateHorizontalWithCamera(float delta)  // 카메라방향
    {
        // Spins the object about its own up axis, so the camera turns in place around the pivot.
        Vector3 angle = Vector3.up * delta * rotateSensi;
        transform.Rotate(angle);
    }
    
    void UpdateRotateHorizontalWithMapCenter(float delta) // 중심
    {
        // Swings the object around the world origin, moving its position as well as its heading.
        transform.RotateAround(Vector3.zero, Vector3.up, delta * rotateSensi);
    }

    void UpdateRotateVertical(float delta)
    {
        // Captures the rotation from the camera-to-pivot direction onto the current forward, so
        // any aim offset from looking straight at the pivot is kept after the camera moves.
        Quaternion diffrence = Quaternion.FromToRotation(transform.position - mainCamera.transform.position, mainCamera.transform.forward);
        Vector3 distanceVector = mainCamera.transform.localPosition;

        // Current pitch from the local offset: with the camera behind the pivot (negative z), a
        // localPosition of (0, 10, -10) gives atan(1), i.e. 45 degrees.
        float verticalAngle = Mathf.Atan(-distanceVector.y / distanceVector.z);         // get current vertical angle
        verticalAngle -= delta * Mathf.Deg2Rad * rotateSensi;                           // adjust
        verticalAngle = Mathf.Clamp(verticalAngle, minCameraAltitude * Mathf.Deg2Rad, maxCameraAltitude * Mathf.Deg2Rad);       // min, max limit rotation angle

        // Rebuilds the offset at the same length on the new pitch, dropping any local x component.
        mainCamera.transform.localPosition = new Vector3(0f, distanceVector.magnitude * Mathf.Sin(verticalAngle), -distanceVector.magnitude * Mathf.Cos(verticalAngle));
        mainCamera.transform.forward = diffrence * (transform.position - mainCamera.transform.position);
    }

    public void StickRotateHorizontal(float delta)
    {
        horizontalDelta.Value = delta;
        horizontalDelta.Target = 0f;
        // Each stick call restarts this interpolator from the new delta toward 0 with duration
        // 0.3, so Update keeps rotating by the current value each frame until it reports complete.
        horizontalDelta.SetDuration(0.3f, float.MinValue);
    }

    public void StickRotateVertical(float delta)
    {
        verticalDelta.Value = delta;
        verticalDelta.Target = 0f;
        verticalDelta.SetDuration(0.3f, float.MinValue);
    }
    
    //// interpolated camera mode functions ////

    void SetHorizontalAngleInterpolation(float value, float target, float duration)
    {
        // A new timed yaw is ignored while one is still running.
        if (horizontalAngle.IsComplete()) {
            horizontalAngle.Value = value;
            horizontalAngle.Target = target;
            horizontalAngle.SetDuration(duration, float.MinValue);
        }
    }
    
    void UpdateHorizontalAngle(float angle) 
    {
        // Only yaw is overwritten; the pivot's pitch and roll are kept.
        Vector3 eulerAngles = transform.eulerAngles;
        eulerAngles.y = angle;
        transform.eulerAngles = eulerAngles; 
    }
    
    float GetCurrentVerticalAngle()
    {
        Vector3 distanceVector = mainCamera.transform.localPosition;
        return Mathf.Atan(-distanceVector.y / distanceVector.z) * Mathf.Rad2Deg;        // get current vertical angle
    }
    
    void SetVertialAngleInterpolation(float value, float target, float duration)
    {
        if (verticalAngle.IsComplete()) {
            verticalAngle.Value = value;
            // The target pitch is clamped here and again on every frame in UpdateVerticalAngle.
            verticalAngle.Target = Mathf.Clamp(target, minCameraAltitude, maxCameraAltitude);
            verticalAngle.SetDuration(duration, float.MinValue);
        }
    }
    
    void UpdateVerticalAngle(float angle)
    {
        Quaternion diffrence = Quaternion.FromToRotation(transform.position - mainCamera.transform.position, mainCamera.transform.forward);
        float mag = mainCamera.transform.localPosition.magnitude;
        
        float radAngle = angle * Mathf.Deg2Rad;
        radAngle = Mathf.Clamp(radAngle, minCameraAltitude * Mathf.Deg2Rad, maxCameraAltitude * Mathf.Deg2Rad);       // min, max limit rotation angle
        mainCamera.transform.localPosition = new Vector3(0f, mag * Mathf.Sin(radAngle), -mag * Mathf.Cos(radAngle));
        mainCamera.transform.forward = diffrence * (transform.position - mainCamera.transform.position);
    }

    void SetCameraDistanceInterpolation(float value, float target, float duration)
    {
        if (cameraDistance.IsComplete()) {
            cameraDistance.Value = value;
            // Distance target is limited to 30–100 units.
            cameraDistance.Target = Mathf.Clamp(target, 30f, 100f);
            cameraDistance.SetDuration(duration, float.MinValue);
        }
    }
    
    void UpdateCameraDistance(float distance)
    {
        float mag = mainCamera.transform.localPosition.magnitude;
        // Scales the offset to the requested length while keeping its direction; e.g. magnitude 50
        // and distance 75 multiplies it by 1.5.
        mainCamera.transform.localPosition *= distance / mag;
    }
    
    public void SetRotateHorizontalDelta(float delta, float duration)
    {
        float angle = transform.eulerAngles.y;
        // Relative turn from the current yaw; eulerAngles.y is read in the 0–360 range.
        SetHorizontalAngleInterpolation(angle, angle + delta, duration);
    }

    public void SetRotateHorizontalTo(float angle, float duration)
    {
        float currentAngle = transform.eulerAngles.y;
        SetHorizontalAngleInterpolation(currentAngle, angle, duration);
    }
    
    public void SetRotateVerticalDelta(float delta, float duration)
    {
        float currentAngle = GetCurrentVerticalAngle();
        SetVertialAngleInterpolation(currentAngle, currentAngle + delta, duration);
    }
    
    public void SetRotateVerticalTo(float angle, float duration)
    {
        float currentAngle = GetCurrentVerticalAngle();
        SetVertialAngleInterpolation(currentAngle, angle, duration);
    }
    
    public void SetCameraDistanceDelta(float delta, float duration)
    {
        float distance = mainCamera.transform.localPosition.magnitude;
        SetCameraDistanceInterpolation(distance, distance + delta, duration);
    }
    
    public void SetCameraDistanceTo(float distance, float duration)
    {
        float currentDistance = mainCamera.transform.localPosition.magnitude;
        SetCameraDistanceInterpolation(currentDistance, distance, duration);
    }

    public void MoveToNextView(float deltaH, float targetV, float targetD, float duration)
    {
        // Combines a relative yaw with an absolute pitch and distance; each part is dropped on its
        // own if that interpolator is still busy.
        gameObject.GetComponent<GameControlRotate>().SetRotateHorizontalDelta(deltaH, duration);
        gameObject.GetComponent<GameControlRotate>().SetRotateVerticalTo(targetV, duration);
        gameObject.GetComponent<GameControlRotate>().SetCameraDistanceTo(targetD, duration);
    }
}
