// Stand-in for UnityEngine.Input, Touch and TouchPhase (not Unity's code): the host (or the EasyTouch
// stand-in) puts the fingers of each frame in Input.Touches and sets the mouse; Input reads them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // Host: the touches of the current frame, in finger order.
        public static readonly List<Touch> Touches = new List<Touch>();

        static readonly bool[] buttons = new bool[3];
        static readonly bool[] pressed = new bool[3];
        static readonly bool[] released = new bool[3];

        static Input()
        {
            // A press or release shows for one frame (the next one to run).
            Engine.AfterLateUpdate += () =>
            {
                for (int i = 0; i < 3; i++) pressed[i] = released[i] = false;
            };
            Engine.Resetting += () =>
            {
                Touches.Clear();
                mousePosition = Vector3.zero;
                for (int i = 0; i < 3; i++) buttons[i] = pressed[i] = released[i] = false;
            };
        }

        public static int touchCount => Touches.Count;
        public static Touch[] touches => Touches.ToArray();
        public static Touch GetTouch(int index) { return Touches[index]; }

        // Host: where the mouse is, in screen pixels.
        public static Vector3 mousePosition { get; set; }

        // Host: press (true) or release (false) a mouse button.
        public static void SetMouseButton(int button, bool down)
        {
            if (buttons[button] == down) return;
            buttons[button] = down;
            if (down) pressed[button] = true;
            else released[button] = true;
        }

        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return pressed[button]; }
        public static bool GetMouseButtonUp(int button) { return released[button]; }
    }
}
