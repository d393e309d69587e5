/*
 * Switches scenes behind a cover screen that persists across loads. It shows the stage's wanted
 * image, or a special panel when no image is found, plays the cover animation, loads the scene,
 * then lowers the cover.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class SceneSyncer : MonoBehaviour
{
    public static SceneSyncer Instance;

    public Animator transition;
    public Image image;
    public Image wantedBack;
    public Image special;
    public float transitionTime = 1f;

    void Awake()
    {
        // The first instance survives scene loads, and any later copy destroys its own GameObject.
        if(Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    IEnumerator LoadSceneAsync(string scene)
    {
        string wantedImage = Singleton<TableManager>.Instance.GetWantedImage(Singleton<StageManager>.Instance.SceneStage);        
        string path = $"WantedImage/{wantedImage}";
        image.sprite = Resources.Load<Sprite>(path);

        // Resources.Load returns null for a missing path, which switches the cover to the special
        // panel.
        if(image.sprite == null)
        {
            wantedBack.gameObject.SetActive(false);
            image.gameObject.SetActive(false);
            special.gameObject.SetActive(true);
        }
        else
        {
            wantedBack.gameObject.SetActive(true);
            image.gameObject.SetActive(true);
            special.gameObject.SetActive(false);
        }

        if (transition != null)
            transition.SetBool("Flag", true);       

        yield return new WaitForSeconds(transitionTime); // paly aniamtion time

        var loading = SceneManager.LoadSceneAsync(scene);
        while (!loading.isDone)
        {
            yield return null;
        }

        if (transition != null)
            transition.SetBool("Flag",false);       
    }

    public void LoadScene(string scene)
    {
        // Kills every running tween first, so none keeps animating objects of the scene being
        // left.
        DOTween.KillAll();
        StartCoroutine(LoadSceneAsync(scene));
    }
}
