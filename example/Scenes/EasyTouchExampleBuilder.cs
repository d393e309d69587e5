using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

// The EasyTouch example scene: cubes to tap (CubeSelect), two more cameras that can be added for
// picking (MultiCameraUI), cubes on layers 8 to 10 that can be made pickable (MultiLayerUI), the
// LoadExamples buttons, and a fly route drawn by its gizmo (FlyPathRoute).
public static class EasyTouchExampleBuilder
{
    public const string Scene = "EasyTouchExamples";

    static readonly Color Blue = new Color(60f / 255f, 143f / 255f, 201f / 255f, 1f);

    public static void Build()
    {
        Camera main = global::Build.Obj<Camera>("Main Camera", null, new Vector3(0f, 0f, -10f));
        main.tag = "MainCamera";
        global::Build.Obj<CubeSelect>("CubeSelect");

        // Seen by the main camera: a row of cubes above, a row on layers 8, 9, 10 below.
        for (int i = 0; i < 3; i++)
        {
            Cube(new Vector3(-2f + 2f * i, 3f, 0f), 0);
            Cube(new Vector3(-2f + 2f * i, -3f, 0f), 8 + i);
        }

        // Cameras 2 and 3 look at cubes of their own, far off: at the screen's centre and above it.
        Camera cam2 = global::Build.Obj<Camera>("Camera2", null, new Vector3(100f, 0f, -10f));
        Camera cam3 = global::Build.Obj<Camera>("Camera3", null, new Vector3(200f, 0f, -10f));
        Cube(new Vector3(100f, 0f, 0f), 0);
        Cube(new Vector3(200f, 1.45f, 0f), 0);

        Transform canvas = global::Build.Canvas("Canvas").transform;
        MultiCameraUI cameras = global::Build.Obj<MultiCameraUI>("MultiCameraUI", canvas);
        cameras.cam2 = cam2;
        cameras.cam3 = cam3;
        global::Build.Labelled(global::Build.Toggle("Camera2", canvas, cameras.AddCamera2), "CAMERA 2", new Vector2(-240f, 560f), "Label");
        global::Build.Labelled(global::Build.Toggle("Camera3", canvas, cameras.AddCamera3), "CAMERA 3", new Vector2(-240f, 460f), "Label");

        MultiLayerUI layers = global::Build.Obj<MultiLayerUI>("MultiLayerUI", canvas);
        global::Build.Labelled(global::Build.Toggle("AutoSelect", canvas, layers.SetAutoSelect, true), "AUTO SELECT", new Vector2(240f, 560f), "Label");
        global::Build.Labelled(global::Build.Toggle("AutoUpdate", canvas, layers.SetAutoUpdate, true), "AUTO UPDATE", new Vector2(240f, 460f), "Label");
        global::Build.Labelled(global::Build.Toggle("Layer8", canvas, layers.Layer1), "LAYER 8", new Vector2(-240f, -560f), "Label");
        global::Build.Labelled(global::Build.Toggle("Layer9", canvas, layers.Layer2), "LAYER 9", new Vector2(0f, -560f), "Label");
        global::Build.Labelled(global::Build.Toggle("Layer10", canvas, layers.Layer3), "LAYER 10", new Vector2(240f, -560f), "Label");

        LoadExamples load = global::Build.Obj<LoadExamples>("LoadExamples", canvas);
        global::Build.Labelled(SceneButton("Back", canvas, load, "Stages"), "BACK", new Vector2(-240f, -460f), "Label");
        global::Build.Labelled(SceneButton("Reload", canvas, load, Scene), "RELOAD", new Vector2(240f, -460f), "Label");

        StageWorldBuilder.FlyRoute("FlyRoute", null, new Vector3(-6f, 2f, 8f), new Vector3(-3f, 6f, 8f), new Vector3(3f, 6f, 8f), new Vector3(6f, 2f, 8f));
    }

    // The stage scene's way in: a button with its own LoadExamples that loads this scene.
    public static Button EntryButton(Transform parent, Vector2 position)
    {
        Button button = global::Build.Button("Examples", parent, null, position);
        LoadExamples load = button.gameObject.AddComponent<LoadExamples>();
        UnityEventTools.AddStringPersistentListener(button.onClick, load.LoadExample, Scene);
        global::Build.Text("Text", button.transform, "EXAMPLES");
        return button;
    }

    static Button SceneButton(string name, Transform parent, LoadExamples load, string scene)
    {
        Button button = global::Build.Button(name, parent, null);
        UnityEventTools.AddStringPersistentListener(button.onClick, load.LoadExample, scene);
        return button;
    }

    static GameObject Cube(Vector3 position, int layer)
    {
        GameObject cube = global::Build.Model("Cube", null, "Cube", global::Build.Material("Cube", Blue), position);
        cube.AddComponent<BoxCollider>();
        cube.layer = layer;
        return cube;
    }
}
