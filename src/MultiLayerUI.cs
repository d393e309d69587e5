/*
 * Passes bools through to EasyTouch's auto-select and auto-update picked-object options. It
 * toggles layers 8, 9 and 10 in the 3D pickable mask by reading the mask, setting or clearing one
 * bit, and writing it back.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class MultiLayerUI : MonoBehaviour {

	public void SetAutoSelect(bool value){
		EasyTouch.SetEnableAutoSelect(value);
	}

	public void SetAutoUpdate(bool value){
		EasyTouch.SetAutoUpdatePickedObject(value);
	}

	public void Layer1(bool value){
		LayerMask mask = EasyTouch.Get3DPickableLayer();
		if (value) {
			// Setting a bit that is already set, or clearing one that is absent, leaves the mask
			// unchanged.
			mask = mask | ( 1 << 8);
		} else {
			mask = ~mask;
			// These two negations clear the bit: ~(~mask | bit) equals mask & ~bit, which removes layer
			// 8 from the mask.
			mask = ~(mask | ( 1 << 8));			
		}
		EasyTouch.Set3DPickableLayer(mask);
	}

	public void Layer2(bool value){
		LayerMask mask = EasyTouch.Get3DPickableLayer();
		if (value) {
			// Same pattern as Layer1 but for layer 9: OR sets the bit and the double negation
			// clears it.
			mask = mask | ( 1 << 9);
		} else {
			mask = ~mask;
			mask = ~(mask | ( 1 << 9));			
		}
		EasyTouch.Set3DPickableLayer(mask);
	}

	public void Layer3(bool value){
		LayerMask mask = EasyTouch.Get3DPickableLayer();
		if (value) {
			mask = mask | ( 1 << 10);
		} else {
			mask = ~mask;
			mask = ~(mask | ( 1 << 10));			
		}
		EasyTouch.Set3DPickableLayer(mask);
	}
}
