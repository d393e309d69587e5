/*
 * Registers or removes cam2 and cam3 with EasyTouch according to a bool, so touches can be picked
 * through those cameras.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class MultiCameraUI : MonoBehaviour {

	public Camera cam2;
	public Camera cam3;


	public void AddCamera2(bool value){
		AddCamera(cam2, value);
	}

	public void AddCamera3(bool value){
		AddCamera(cam3, value);
	}

	public void AddCamera(Camera cam, bool value){
		if (value) {
			EasyTouch.AddCamera( cam, false);
		} else {
			EasyTouch.RemoveCamera( cam);
		}
	}
}
