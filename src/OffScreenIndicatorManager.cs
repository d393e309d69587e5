/*
 * Spawns one indicator clone per tracked target and destroys it again when the target is dropped.
 * The list of targets and the child indicators under this transform are kept in step: Add creates
 * a child, and Remove or Clear destroy it. Each child is found again by matching its
 * TargetIndicator's syncObject to the target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OffScreenIndicatorManager : MonoBehaviour {

	public GameObject prefab;

    void Start() {
    }

	void Update() {
    }

    List<GameObject> listTargets = new List<GameObject>();

    /// <summary>
    /// A target already in the list is ignored, so each target gets at most one indicator. The
    /// clone sits at this transform's local origin with unit scale. Show then starts its tracking.
    /// </summary>
    public void Add(GameObject target) {
        if (listTargets.Contains(target)) {
            return;
        }

        listTargets.Add(target);

        var clone = Instantiate<GameObject>(prefab);
        clone.transform.SetParent(transform);
        clone.transform.localPosition = Vector3.zero;
        clone.transform.localScale = Vector3.one;
        clone.GetComponent<TargetIndicator>().Show(target);
    }

    /// <summary>
    /// Returns the first child whose TargetIndicator tracks this target, or null when none does.
    /// </summary>
    GameObject GetIndicator(GameObject target) {
        for(int k=0; k<transform.childCount; k++) {
            if(transform.GetChild(k).GetComponentInChildren<TargetIndicator>() != null && transform.GetChild(k).GetComponentInChildren<TargetIndicator>().syncObject == target) {
                return transform.GetChild(k).gameObject;
            }
        }

        return null;
    }

    public void Remove(GameObject target) {
        if (listTargets.Contains(target)) {
            var indicator = GetIndicator(target);
            if (indicator) {
                Destroy(indicator);
            }
            listTargets.Remove(target);
        }
    }

    public void Clear() {
        // Walking backwards lets each removal leave the indices still to be visited unchanged.
        for(int k = listTargets.Count-1; k>=0; k--) {
            var indicator = GetIndicator(listTargets[k]);
            if (indicator) {
                Destroy(indicator);
            }
            listTargets.Remove(listTargets[k]);
        }
    }

}
