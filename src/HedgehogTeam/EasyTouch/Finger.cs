using UnityEngine;


namespace HedgehogTeam.EasyTouch {
	/// <summary>
	/// Contain the finger informations.
	/// </summary>
	public class Finger : BaseFinger{

        /// <summary>
        /// The start time action.
        /// </summary>
        public float     startTimeAction;
        /// <summary>
        /// Previous position of this finger, stored alongside the current one for comparing
        /// movement.
        /// </summary>
        public Vector2   oldPosition;
        public int       tapCount;

        public TouchPhase        phase;

        public EasyTouch.GestureType   gesture;
        public EasyTouch.SwipeDirection oldSwipeType;//flag to detect direction changing whil touch moving
	}
}
