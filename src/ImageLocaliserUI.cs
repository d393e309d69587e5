/*
 * Shows the sprite stored for the current LocalisationSystem.language on the sibling Image, in
 * edit mode as well as in play mode. OnEnable refreshes the sprite only after Start has run once.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class DictionaryImageLocaliser : SerializableDictionary<string, Sprite> { }
[ExecuteInEditMode, RequireComponent(typeof(Image))]
public class ImageLocaliserUI : MonoBehaviour
{
    bool started = false;
    public DictionaryImageLocaliser datas = new DictionaryImageLocaliser();
    public Sprite value { set { GetComponent<Image>().sprite = value; } }
    private void OnEnable () { if (started) {  OnLocalize(); } }
    void Start()
    {
        started = true;
        OnLocalize();
    }
    void OnLocalize()
    {
        // An unknown language is added with a null sprite, which then clears the Image.
        if (datas.ContainsKey(LocalisationSystem.language) == false)
        {
            datas.Add(LocalisationSystem.language, null);
        }
        value = datas[LocalisationSystem.language];
    }
    void OnValidate()
    {

    }
}
