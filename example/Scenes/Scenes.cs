using UnityEngine;

// The scenes of the build settings: each name with the builder that stands for its scene file.
public static class Scenes
{
    public const string First = "Start";

    public static void Register()
    {
        Engine.RegisterScene(First, StartSceneBuilder.Build);
        Engine.RegisterScene("Stages", StageSceneBuilder.Build);
        Engine.RegisterScene(EasyTouchExampleBuilder.Scene, EasyTouchExampleBuilder.Build);
        Engine.RegisterScene("RouletteStage", RouletteSceneBuilder.Build);
    }
}
