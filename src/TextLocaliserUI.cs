/*
 * Replaces a Text component's content with the localised string for a key, at Start and on each
 * later enable, also in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(Text))]
public class TextLocaliserUI : MonoBehaviour
{

	public string key;
	
	private bool started = false;
	
	public string value
	{
		set {
            // An empty lookup result leaves the current text unchanged.
            if(!string.IsNullOrEmpty(value))
                GetComponent<Text>().text = value;
        }
	}

	void OnEnable()
	{
		// On first activation OnEnable runs before Start, and the flag skips that call so the
		// first lookup comes from Start.
		if(started) OnLocalize();
	}

	void Start()
	{
		started = true;
		OnLocalize();
	}

	void OnLocalize()
	{
        // With no key set, the current text becomes the key, and it stays the key for later
        // lookups.
        if(string.IsNullOrEmpty(key) && GetComponent<Text>() != null)
            key = GetComponent<Text>().text;
        
        if(!string.IsNullOrEmpty(key))
		    this.value = LocalisationSystem.Get(key, true);
	}
}
