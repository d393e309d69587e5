// Stand-in for EasyTouch's QuickSwipe (HedgehogTeam.EasyTouch), not its code: invokes onSwipeAction on one-finger swipes.
using System;
using UnityEngine.Events;

namespace HedgehogTeam.EasyTouch
{
    public class QuickSwipe : QuickBase
    {
        [Serializable] public class OnSwipeAction : UnityEvent<Gesture> { }

        public OnSwipeAction onSwipeAction = new OnSwipeAction();
        public bool allowSwipeStartOverMe = true;

        public override void OnEnable()
        {
            base.OnEnable();
            EasyTouch.On_Swipe += On_Swipe;
        }

        public override void OnDisable()
        {
            base.OnDisable();
            EasyTouch.On_Swipe -= On_Swipe;
        }

        void OnDestroy()
        {
            EasyTouch.On_Swipe -= On_Swipe;
        }

        void On_Swipe(Gesture gesture)
        {
            // Only one-finger swipes pass, and no swipe-direction filter applies, unlike the
            // plug-in's QuickSwipe.
            if (!(gesture.touchCount == 1 && (allowSwipeStartOverMe || gesture.pickedObject != gameObject))) return;
            fingerIndex = gesture.fingerIndex;
            onSwipeAction.Invoke(gesture);
        }
    }
}
