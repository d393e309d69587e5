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
		LayerMask m = EasyTouch.Get3DPickableLayer();
		if (value) {
			// Adds layer 8 to the layers that touch picking can hit.
			m = m | ( 1 << 8);
		} else {
			m = ~m;
			// These two negations clear the bit: ~(~m | bit) equals m & ~bit, which removes layer
			// 8 from the mask.
			m = ~(m | ( 1 << 8));			
		}
		EasyTouch.Set3DPickableLayer(m);
	}

	public void Layer2(bool value){
		LayerMask m = EasyTouch.Get3DPickableLayer();
		if (value) {
			m = m | ( 1 << 9);
		} else {
			m = ~m;
			m = ~(m | ( 1 << 9));			
		}
		EasyTouch.Set3DPickableLayer(m);
	}

	public void Layer3(bool value){
		LayerMask m = EasyTouch.Get3DPickableLayer();
		if (value) {
			m = m | ( 1 << 10);
		} else {
			m = ~m;
			m = ~(m | ( 1 << 10));			
		}
		EasyTouch.Set3DPickableLayer(m);
	}
}
