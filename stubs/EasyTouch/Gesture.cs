// Stand-in for EasyTouch's BaseFinger and Gesture (HedgehogTeam.EasyTouch), not its code: what a gesture event carries.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class BaseFinger
    {
        public int fingerIndex;
        public int touchCount;
        public Vector2 startPosition;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float actionTime;
        public float deltaTime;
        public Camera pickedCamera;
        public GameObject pickedObject;
        public bool isGuiCamera;
        public bool isOverGui;
        // Touches land on the game view: no UI element is ever picked.
        public GameObject pickedUIElement;
    }

    public class Gesture : BaseFinger, ICloneable
    {
        public EasyTouch.GestureType type = EasyTouch.GestureType.None;
        public EasyTouch.SwipeDirection swipe = EasyTouch.SwipeDirection.None;
        public float swipeLength;
        public Vector2 swipeVector;
        public float deltaPinch;
        public float twistAngle;
        public float twoFingerDistance;

        public object Clone() { return MemberwiseClone(); }
    }
}
