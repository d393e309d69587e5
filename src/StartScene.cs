/*
 * Runs startup as a coroutine and moves a loading slider after each stage. It reads local save
 * data, initialises the tables, caches the projectile textures of each listed weapon, and warms up
 * the shader variants. It then loads the scene that the table maps to the saved stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartScene : MonoBehaviour {

    public Slider slider;
    public List<WeaponData> cachingWeaponList = new List<WeaponData>();
    public ShaderVariantCollection preloadShaderVariantCollection;

    void Start() {
        StartCoroutine(Initialized());
    }

    /// <summary>
    /// Each yield return null waits one frame, so the slider's new value can be drawn before the
    /// next blocking step runs.
    /// </summary>
    IEnumerator Initialized() {

        SetSliderValue(0f);

        Singleton<lorveVel.LocalFile>.Instance.Initialized();
        SetSliderValue(0.1f);

        yield return null;
        Singleton<TableManager>.Instance.Initialized();
        SetSliderValue(0.2f);

        yield return null;
        for (int k = 0; k < cachingWeaponList.Count; k++) {
            EvnoraFunc.TextureCaching(cachingWeaponList[k].bulletProjectile);
        }
        SetSliderValue(0.6f);

        yield return null;
        preloadShaderVariantCollection.WarmUp();

        // Reading the stage needs the local file loaded first, and looking up its scene name needs
        // the tables, so this must come after both Initialized calls.
        int stageId = Singleton<lorveVel.LocalFile>.Instance.StageSaveData.sceneStage;
        string nextSceneName = Singleton<TableManager>.Instance.GetStageScene(stageId);

        SetSliderValue(1f);
        yield return null;
        SceneManager.LoadScene(nextSceneName);
    }

    //---------------------------------------------------------------------//
    // slider
    //---------------------------------------------------------------------//
    private void SetSliderValue(float f) {
        slider.value = f;
    }

}
