// Stand-in for EasyTouch's QuickTwist (HedgehogTeam.EasyTouch), not its code: invokes onTwistAction on twists.
using System;
using UnityEngine.Events;

namespace HedgehogTeam.EasyTouch
{
    public class QuickTwist : QuickBase
    {
        [Serializable] public class OnTwistAction : UnityEvent<Gesture> { }

        public OnTwistAction onTwistAction = new OnTwistAction();

        public override void OnEnable()
        {
            base.OnEnable();
            EasyTouch.On_Twist += On_Twist;
        }

        public override void OnDisable()
        {
            base.OnDisable();
            EasyTouch.On_Twist -= On_Twist;
        }

        void OnDestroy()
        {
            EasyTouch.On_Twist -= On_Twist;
        }

        void On_Twist(Gesture gesture)
        {
            // Fires on every twist frame, while the plug-in can also be set to fire only at the
            // gesture's end.
            if (!(gesture.touchCount == 2)) return;
            fingerIndex = gesture.fingerIndex;
            onTwistAction.Invoke(gesture);
        }
    }
}
