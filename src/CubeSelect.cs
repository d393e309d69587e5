using UnityEngine;
using HedgehogTeam.EasyTouch;

public class CubeSelect : MonoBehaviour {
	private GameObject cube = null;

	void OnEnable(){
		// The handler stays subscribed until the object is destroyed, even while it is disabled;
		// removing it first keeps a re-enable from adding it twice.
		EasyTouch.On_SimpleTap -= On_SimpleTap;
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}
	void OnDestroy(){
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

	void Start(){
		cube = null;
	}

	private void On_SimpleTap( Gesture gesture){
		// Only objects named exactly "Cube" are selected.
		if (gesture.pickedObject != null && gesture.pickedObject.name == "Cube") {	
			// Restores the previous cube's colour before the new one turns red.
			ResteColor ();
			cube = gesture.pickedObject;
			// Reading material gives this renderer its own material copy.
			cube.GetComponent<Renderer> ().material.color = Color.red;
		}
	}

	private void ResteColor(){
		if (cube != null) {
			cube.GetComponent<Renderer> ().material.color = new Color (60f / 255f, 143f / 255f, 201f / 255f, 1);
		}
	}
}
