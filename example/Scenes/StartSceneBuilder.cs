using System;
using UnityEngine;

// The first scene: the loading screen (StartScene and its slider) and the ServiceManager that
// starts the services once for the whole game.
public static class StartSceneBuilder
{
    public static void Build()
    {
        ServiceManager services = global::Build.Obj<ServiceManager>("ServiceManager");
        services.isTest = Environment.GetEnvironmentVariable("GAME_TEST") == "1";

        Canvas canvas = global::Build.Canvas("Canvas");
        global::Build.Text("Title", canvas.transform, "SNIPER", new Vector2(0f, 200f));
        global::Build.Text("Loading", canvas.transform, "LOADING", new Vector2(0f, -450f));

        StartScene start = global::Build.Obj<StartScene>("StartScene");
        start.slider = global::Build.Slider("LoadingSlider", canvas.transform);
        start.slider.transform.localPosition = new Vector3(0f, -500f, 0f);
        start.cachingWeaponList.AddRange(GameDataBuilder.Create().WeaponDatas);
        start.preloadShaderVariantCollection = new ShaderVariantCollection { name = "PreloadShaders" };
    }
}
