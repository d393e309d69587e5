// Stand-in for EasyTouch's BaseFinger and Gesture (HedgehogTeam.EasyTouch), not its code: what a gesture event carries.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class BaseFinger
    {
        public int fingerIndex;
        public int touchCount;
        public Vector2 position;
        public Vector2 deltaPosition;
        public GameObject pickedObject;
        // Touches land on the game view: no UI element is ever picked.
        public GameObject pickedUIElement;
    }

    public class Gesture : BaseFinger
    {
        public float deltaPinch;
    }
}
