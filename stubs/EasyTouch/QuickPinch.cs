// Stand-in for EasyTouch's QuickPinch (HedgehogTeam.EasyTouch), not its code: invokes onPinchAction on pinches.
using System;
using UnityEngine.Events;

namespace HedgehogTeam.EasyTouch
{
    public class QuickPinch : QuickBase
    {
        [Serializable] public class OnPinchAction : UnityEvent<Gesture> { }

        public OnPinchAction onPinchAction = new OnPinchAction();

        public override void OnEnable()
        {
            base.OnEnable();
            EasyTouch.On_Pinch += On_Pinch;
        }

        public override void OnDisable()
        {
            base.OnDisable();
            EasyTouch.On_Pinch -= On_Pinch;
        }

        void OnDestroy()
        {
            EasyTouch.On_Pinch -= On_Pinch;
        }

        void On_Pinch(Gesture gesture)
        {
            // Fires on every pinch frame, while the plug-in can also be set to fire only at the
            // gesture's end.
            if (!(gesture.touchCount == 2)) return;
            fingerIndex = gesture.fingerIndex;
            onPinchAction.Invoke(gesture);
        }
    }
}
