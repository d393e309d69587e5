using UnityEngine;
using System;
using UnityEngine.Events;

namespace HedgehogTeam.EasyTouch{
	[AddComponentMenu("EasyTouch/Quick 2F Swipe")]
	public class Quick2FSwipe : QuickBase {
 
		#region a Quick 2 finger swipe component


		/// <summary>
		/// Callback for On 2 finger swipe in inspector.
		/// </summary>
		[System.Serializable] public class On2FSwipeAction : UnityEvent<Gesture>{}
		
		// Simple event
		[SerializeField]public On2FSwipeAction	on2FSwipeAction;
		public bool	enableSimpleAction = false;
		
		public bool allowSwipeStartOverMe = true;
		// Constructor
		public Quick2FSwipe (){
			// Each instance gets a random seven-character suffix, so two components on one object
			// get different action names.
			quickActionName = "Quick2FSwipe" + System.Guid.NewGuid().ToString().Substring(0, 7);
		}

		// At the init
		public override void OnEnable(){
			base.OnEnable();	
			// The handler is attached to a static event, so OnDisable and OnDestroy both detach
			// it; removing a handler that is not attached does nothing.
			EasyTouch.On_Swipe += On_Swipe;
		}

		public override void OnDisable(){
			base.OnDisable();
			UnsubscribeEvent();
		}
		
		/// <summary>
		/// To prevent errors, something hot reload with script change from outside the editor
		/// </summary>
		void OnDestroy(){
			UnsubscribeEvent();
		}
		
		/// <summary>
		/// Unsubscribes from events.
		/// </summary>
		private void UnsubscribeEvent(){
			EasyTouch.On_Swipe -= On_Swipe;
		}
		
		
		// At the swipe.
		private void On_Swipe(Gesture gesture){
			// Swipes with any other finger count are ignored.
			if (gesture.touchCount == 2){
				if ((gesture.pickedObject!= this.gameObject && !allowSwipeStartOverMe)||allowSwipeStartOverMe){
					fingerIndex = gesture.fingerIndex;	
					on2FSwipeAction.Invoke(gesture);
				}
			}
		}
		#endregion
	}
}
