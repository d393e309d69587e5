// Stand-in for EasyTouch (HedgehogTeam.EasyTouch), not its code: the host puts fingers down, moves and lifts them (FingerDown/FingerMove/FingerUp); before each Update the fingers become gestures: touch start/down/up, one- and two-finger swipes, pinch, twist and simple taps, with the picked 3D object found by a raycast from the cameras.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch : MonoBehaviour
    {
        public enum GestureType { Tap, Drag, Swipe, None, LongTap, Pinch, Twist, Cancel, Acquisition }

        public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight, Other, All }

        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void SimpleTapHandler(Gesture gesture);
        public delegate void SwipeStartHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);
        public delegate void PinchHandler(Gesture gesture);
        public delegate void TwistHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchDownHandler On_TouchDown;
        public static event TouchUpHandler On_TouchUp;
        public static event SimpleTapHandler On_SimpleTap;
        public static event SwipeStartHandler On_SwipeStart;
        public static event SwipeHandler On_Swipe;
        public static event SwipeEndHandler On_SwipeEnd;
        public static event PinchHandler On_Pinch;
        public static event TwistHandler On_Twist;

        // The last gesture raised this frame (null when no finger is down).
        public static Gesture current;

        // A finger that strays further than this from where it went down is no longer a tap.
        public const float StationaryTolerance = 15f;

        class FingerState
        {
            public int id;
            public Vector2 startPosition, position, lastPosition, delta;
            public float startTime;
            public bool isNew = true, lifted, moved, swiping, multi;
            public GameObject pickedObject;
            public Camera pickedCamera;
        }

        static readonly List<FingerState> fingers = new List<FingerState>();
        // The settings belong to the scene's EasyTouch object (made, as the plug-in does, when there is none).
        static EasyTouch instance;
        static EasyTouch Settings => instance ? instance : (instance = FindObjectOfType<EasyTouch>() ?? new GameObject("EasyTouch").AddComponent<EasyTouch>());
        readonly List<Camera> cameras = new List<Camera>();
        bool enableAutoSelect = true;
        bool autoUpdatePickedObject = true;
        int pickableLayers3D = 1;
        static bool pairSwiping;
        static bool mirroring;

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
            fingers.Add(new FingerState { id = id, startPosition = position, position = position, lastPosition = position, startTime = Time.realtimeSinceStartup });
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

        public static void AddCamera(Camera cam, bool guiCam = false)
        {
            if (cam != null && !Settings.cameras.Contains(cam)) Settings.cameras.Add(cam);
        }

        public static void RemoveCamera(Camera cam)
        {
            Settings.cameras.Remove(cam);
        }

        public static Camera GetCamera(int index = 0)
        {
            return index >= 0 && index < Settings.cameras.Count ? Settings.cameras[index] : null;
        }

        public static void SetEnableAutoSelect(bool enable) { Settings.enableAutoSelect = enable; }
        public static bool GetEnableAutoSelect() { return Settings.enableAutoSelect; }
        public static void SetAutoUpdatePickedObject(bool value) { Settings.autoUpdatePickedObject = value; }
        public static bool GetAutoUpdatePickedObject() { return Settings.autoUpdatePickedObject; }
        public static void Set3DPickableLayer(LayerMask mask) { Settings.pickableLayers3D = mask; }
        public static LayerMask Get3DPickableLayer() { return Settings.pickableLayers3D; }

        // ---- each frame, before Update

        static void Process()
        {
            current = null;
            if (fingers.Count == 0)
            {
                if (mirroring) Input.Touches.Clear();
                mirroring = false;
                pairSwiping = false;
                return;
            }
            FingerState[] list = fingers.ToArray();
            int count = list.Length;
            foreach (FingerState f in list)
            {
                f.delta = f.isNew ? Vector2.zero : f.position - f.lastPosition;
                if (count > 1) f.multi = true;
                if (!f.moved && (f.position - f.startPosition).magnitude > StationaryTolerance) f.moved = true;
                if (f.isNew || (Settings.autoUpdatePickedObject && f.delta.sqrMagnitude > 0f)) Pick(f);
            }
            MirrorInput(list);

            foreach (FingerState f in list)
            {
                if (f.isNew) Raise(On_TouchStart, Make(f, count, GestureType.Acquisition));
                else if (!f.lifted) Raise(On_TouchDown, Make(f, count, f.moved ? GestureType.Drag : GestureType.None));
            }
            if (count == 1) OneFinger(list[0]);
            else if (count == 2) TwoFingers(list[0], list[1], list[0].lifted || list[1].lifted);
            else pairSwiping = false;

            foreach (FingerState f in list)
            {
                if (!f.lifted) continue;
                if (f.swiping) Raise(On_SwipeEnd, Make(f, count, GestureType.Swipe));
                if (!f.moved && !f.multi) Raise(On_SimpleTap, Make(f, count, GestureType.Tap));
                Raise(On_TouchUp, Make(f, count, GestureType.None));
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
            pairSwiping = false;
            if (f.delta.sqrMagnitude <= 0f) return;
            if (!f.swiping)
            {
                f.swiping = true;
                Raise(On_SwipeStart, Make(f, 1, GestureType.Swipe));
            }
            Raise(On_Swipe, Make(f, 1, GestureType.Swipe));
        }

        static void TwoFingers(FingerState a, FingerState b, bool ending)
        {
            Vector2 middle = (a.position + b.position) * 0.5f;
            Vector2 lastMiddle = (a.isNew ? a.position : a.lastPosition) * 0.5f + (b.isNew ? b.position : b.lastPosition) * 0.5f;
            Vector2 span = b.position - a.position;
            Vector2 lastSpan = (b.isNew ? b.position : b.lastPosition) - (a.isNew ? a.position : a.lastPosition);

            Gesture g = Pair(a, b, middle, middle - lastMiddle, span.magnitude);
            if (g.deltaPosition.sqrMagnitude > 1e-8f)
            {
                if (!pairSwiping)
                {
                    pairSwiping = true;
                    Raise(On_SwipeStart, Pair(a, b, middle, g.deltaPosition, span.magnitude));
                }
                Raise(On_Swipe, g);
            }
            float deltaPinch = span.magnitude - lastSpan.magnitude;
            if (Mathf.Abs(deltaPinch) > 1e-4f)
            {
                Gesture pinch = Pair(a, b, middle, middle - lastMiddle, span.magnitude);
                pinch.type = GestureType.Pinch;
                pinch.deltaPinch = deltaPinch;
                Raise(On_Pinch, pinch);
            }
            if (span.sqrMagnitude > 0f && lastSpan.sqrMagnitude > 0f)
            {
                float angle = Vector2.SignedAngle(lastSpan, span);
                if (Mathf.Abs(angle) > 1e-3f)
                {
                    Gesture twist = Pair(a, b, middle, middle - lastMiddle, span.magnitude);
                    twist.type = GestureType.Twist;
                    twist.twistAngle = angle;
                    Raise(On_Twist, twist);
                }
            }
            if (ending && pairSwiping)
            {
                pairSwiping = false;
                Raise(On_SwipeEnd, Pair(a, b, middle, middle - lastMiddle, span.magnitude));
            }
        }

        static Gesture Make(FingerState f, int count, GestureType type)
        {
            Vector2 swipeVector = f.position - f.startPosition;
            return new Gesture
            {
                type = type,
                fingerIndex = f.id,
                touchCount = count,
                startPosition = f.startPosition,
                position = f.position,
                deltaPosition = f.delta,
                actionTime = Time.realtimeSinceStartup - f.startTime,
                deltaTime = Time.unscaledDeltaTime,
                pickedObject = f.pickedObject,
                pickedCamera = f.pickedCamera,
                swipeVector = swipeVector,
                swipeLength = swipeVector.magnitude,
                swipe = Direction(swipeVector)
            };
        }

        static Gesture Pair(FingerState a, FingerState b, Vector2 middle, Vector2 delta, float distance)
        {
            Gesture g = Make(a, 2, GestureType.Swipe);
            g.startPosition = (a.startPosition + b.startPosition) * 0.5f;
            g.position = middle;
            g.deltaPosition = delta;
            g.swipeVector = middle - g.startPosition;
            g.swipeLength = g.swipeVector.magnitude;
            g.swipe = Direction(g.swipeVector);
            g.twoFingerDistance = distance;
            return g;
        }

        static SwipeDirection Direction(Vector2 v)
        {
            if (v.sqrMagnitude <= 0f) return SwipeDirection.None;
            float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
            int sector = (int)Mathf.Repeat(Mathf.Round(angle / 45f), 8f);
            switch (sector)
            {
                case 0: return SwipeDirection.Right;
                case 1: return SwipeDirection.UpRight;
                case 2: return SwipeDirection.Up;
                case 3: return SwipeDirection.UpLeft;
                case 4: return SwipeDirection.Left;
                case 5: return SwipeDirection.DownLeft;
                case 6: return SwipeDirection.Down;
                default: return SwipeDirection.DownRight;
            }
        }

        // The first 3D object hit from the main camera (EasyTouch adds it first), then the cameras given with AddCamera.
        static void Pick(FingerState f)
        {
            f.pickedObject = null;
            f.pickedCamera = null;
            if (!Settings.enableAutoSelect) return;
            List<Camera> list = new List<Camera>(Settings.cameras);
            if (Camera.main != null && !list.Contains(Camera.main)) list.Insert(0, Camera.main);
            foreach (Camera cam in list)
            {
                if (cam == null || !cam.isActiveAndEnabled) continue;
                if (Physics.Raycast(cam.ScreenPointToRay(f.position), out RaycastHit hit, Mathf.Infinity, Settings.pickableLayers3D))
                {
                    f.pickedObject = hit.collider.gameObject;
                    f.pickedCamera = cam;
                    return;
                }
            }
        }

        // The fingers of this frame show in UnityEngine.Input too.
        static void MirrorInput(FingerState[] list)
        {
            Input.Touches.Clear();
            foreach (FingerState f in list)
            {
                TouchPhase phase = f.isNew ? TouchPhase.Began : f.lifted ? TouchPhase.Ended : f.delta.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
                Input.Touches.Add(new Touch { fingerId = f.id, position = f.position, deltaPosition = f.delta, deltaTime = Time.unscaledDeltaTime, tapCount = 1, phase = phase });
            }
            mirroring = true;
        }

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
            pairSwiping = false;
            mirroring = false;
            current = null;
            On_TouchStart = null;
            On_TouchDown = null;
            On_TouchUp = null;
            On_SimpleTap = null;
            On_SwipeStart = null;
            On_Swipe = null;
            On_SwipeEnd = null;
            On_Pinch = null;
            On_Twist = null;
        }
    }
}
