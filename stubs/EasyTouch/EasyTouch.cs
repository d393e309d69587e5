// Stand-in for EasyTouch (HedgehogTeam.EasyTouch), not its code: the host puts fingers down, moves and lifts them (FingerDown/FingerMove/FingerUp); before each Update the fingers become gestures: one- and two-finger swipes, pinch, twist and simple taps, with the picked 3D object found by a raycast from the cameras.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch : MonoBehaviour
    {
        public enum GestureType { Tap, Drag, Swipe, None, LongTap, Pinch, Twist, Cancel, Acquisition }

        public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight, Other, All }

        public delegate void SimpleTapHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void PinchHandler(Gesture gesture);
        public delegate void TwistHandler(Gesture gesture);

        public static event SimpleTapHandler On_SimpleTap;
        public static event SwipeHandler On_Swipe;
        public static event PinchHandler On_Pinch;
        public static event TwistHandler On_Twist;

        // The last gesture of this frame (null when no finger is down): touch start, down and up
        // count too, though no one listens to them here.
        public static Gesture current;

        // A finger that strays further than this from where it went down is no longer a tap.
        public const float StationaryTolerance = 15f;

        class FingerState
        {
            public int id;
            public Vector2 startPosition, position, lastPosition, delta;
            public bool isNew = true, lifted, moved, multi;
            public GameObject pickedObject;
        }

        static readonly List<FingerState> fingers = new List<FingerState>();
        // The settings belong to the scene's EasyTouch object (made, as the plug-in does, when there is none).
        static EasyTouch instance;
        static EasyTouch Settings => instance ? instance : (instance = FindObjectOfType<EasyTouch>() ?? new GameObject("EasyTouch").AddComponent<EasyTouch>());
        readonly List<Camera> cameras = new List<Camera>();
        bool enableAutoSelect = true;
        bool autoUpdatePickedObject = true;
        int pickableLayers3D = 1;

        static EasyTouch()
        {
            Engine.BeforeUpdate += Process;
            Engine.Resetting += Reset;
        }

        // ---- host: the fingers (screen pixels, origin bottom left)

        public static void FingerDown(int id, Vector2 position)
        {
            FingerState f = Find(id);
            if (f != null)
            {
                f.position = position;
                return;
            }
            fingers.Add(new FingerState { id = id, startPosition = position, position = position, lastPosition = position });
        }

        public static void FingerMove(int id, Vector2 position)
        {
            FingerState f = Find(id);
            if (f != null) f.position = position;
        }

        public static void FingerUp(int id)
        {
            FingerState f = Find(id);
            if (f != null) f.lifted = true;
        }

        static FingerState Find(int id)
        {
            return fingers.Find(f => f.id == id && !f.lifted);
        }

        // ---- the plug-in's static API

        public static int GetTouchCount()
        {
            int count = 0;
            foreach (FingerState f in fingers) if (!f.lifted) count++;
            return count;
        }

        /// <summary>
        /// The guiCam flag is ignored here, so every camera is treated alike and used for 3D
        /// picking, while EasyTouch stores the flag with the camera.
        /// </summary>
        public static void AddCamera(Camera cam, bool guiCam = false)
        {
            if (cam != null && !Settings.cameras.Contains(cam)) Settings.cameras.Add(cam);
        }

        public static void RemoveCamera(Camera cam)
        {
            Settings.cameras.Remove(cam);
        }

        public static void SetEnableAutoSelect(bool enable) { Settings.enableAutoSelect = enable; }
        public static void SetAutoUpdatePickedObject(bool value) { Settings.autoUpdatePickedObject = value; }
        public static void Set3DPickableLayer(LayerMask mask) { Settings.pickableLayers3D = mask; }
        public static LayerMask Get3DPickableLayer() { return Settings.pickableLayers3D; }

        // ---- each frame, before Update

        static void Process()
        {
            current = null;
            if (fingers.Count == 0) return;
            FingerState[] list = fingers.ToArray();
            int count = list.Length;
            foreach (FingerState f in list)
            {
                f.delta = f.isNew ? Vector2.zero : f.position - f.lastPosition;
                if (count > 1) f.multi = true;
                if (!f.moved && (f.position - f.startPosition).magnitude > StationaryTolerance) f.moved = true;
                if (f.isNew || (Settings.autoUpdatePickedObject && f.delta.sqrMagnitude > 0f)) Pick(f);
            }

            // Touch start or down.
            foreach (FingerState f in list)
            {
                if (f.isNew || !f.lifted) current = Make(f, count);
            }
            if (count == 1) OneFinger(list[0]);
            else if (count == 2) TwoFingers(list[0], list[1]);

            foreach (FingerState f in list)
            {
                if (!f.lifted) continue;
                if (!f.moved && !f.multi) Raise(On_SimpleTap, Make(f, count));
                current = Make(f, count); // touch up
            }
            fingers.RemoveAll(f => f.lifted);
            foreach (FingerState f in fingers)
            {
                f.lastPosition = f.position;
                f.isNew = false;
            }
        }

        static void OneFinger(FingerState f)
        {
            if (f.delta.sqrMagnitude > 0f) Raise(On_Swipe, Make(f, 1));
        }

        static void TwoFingers(FingerState a, FingerState b)
        {
            Vector2 middle = (a.position + b.position) * 0.5f;
            Vector2 lastMiddle = (a.isNew ? a.position : a.lastPosition) * 0.5f + (b.isNew ? b.position : b.lastPosition) * 0.5f;
            Vector2 span = b.position - a.position;
            Vector2 lastSpan = (b.isNew ? b.position : b.lastPosition) - (a.isNew ? a.position : a.lastPosition);

            Gesture g = Pair(a, middle, middle - lastMiddle);
            // Two-finger movement is raised through On_Swipe with touchCount 2, whereas EasyTouch
            // raises it through its separate two-finger events such as On_Swipe2Fingers.
            if (g.deltaPosition.sqrMagnitude > 1e-8f) Raise(On_Swipe, g);
            float deltaPinch = span.magnitude - lastSpan.magnitude;
            if (Mathf.Abs(deltaPinch) > 1e-4f)
            {
                Gesture pinch = Pair(a, middle, middle - lastMiddle);
                pinch.deltaPinch = deltaPinch;
                Raise(On_Pinch, pinch);
            }
            if (span.sqrMagnitude > 0f && lastSpan.sqrMagnitude > 0f && Mathf.Abs(Vector2.SignedAngle(lastSpan, span)) > 1e-3f)
            {
                Raise(On_Twist, Pair(a, middle, middle - lastMiddle));
            }
        }

        static Gesture Make(FingerState f, int count)
        {
            return new Gesture
            {
                fingerIndex = f.id,
                touchCount = count,
                position = f.position,
                deltaPosition = f.delta,
                pickedObject = f.pickedObject
            };
        }

        static Gesture Pair(FingerState a, Vector2 middle, Vector2 delta)
        {
            Gesture g = Make(a, 2);
            g.position = middle;
            g.deltaPosition = delta;
            return g;
        }

        // The first 3D object hit from the main camera (EasyTouch adds it first), then the cameras given with AddCamera.
        static void Pick(FingerState f)
        {
            f.pickedObject = null;
            if (!Settings.enableAutoSelect) return;
            List<Camera> list = new List<Camera>(Settings.cameras);
            if (Camera.main != null && !list.Contains(Camera.main)) list.Insert(0, Camera.main);
            foreach (Camera cam in list)
            {
                if (cam == null || !cam.isActiveAndEnabled) continue;
                if (Physics.Raycast(cam.ScreenPointToRay(f.position), out RaycastHit hit, Mathf.Infinity, Settings.pickableLayers3D))
                {
                    f.pickedObject = hit.collider.gameObject;
                    return;
                }
            }
        }

        /// <summary>
        /// Each listener is invoked separately and a throw is only logged, so later listeners still
        /// run; the plug-in calls its events directly, where a throw stops the rest and reaches the
        /// caller.
        /// </summary>
        static void Raise<T>(T handler, Gesture gesture) where T : Delegate
        {
            current = gesture;
            if (handler == null) return;
            foreach (Delegate d in handler.GetInvocationList())
            {
                try
                {
                    d.DynamicInvoke(gesture);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        static void Reset()
        {
            fingers.Clear();
            instance = null;
            current = null;
            On_SimpleTap = null;
            On_Swipe = null;
            On_Pinch = null;
            On_Twist = null;
        }
    }
}
