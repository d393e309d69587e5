using UnityEngine;
using UnityEngine.UI;

// The scene "RouletteStage" of StageTable.csv, the bonus stage: the stage scene's GameManager,
// world and UI, with the RouletteStage at the root and its one stage under `Stages`, a wheel
// turning four point targets below the rooftop, and the roulette's gold emblem.
public static class RouletteSceneBuilder
{
    const int Targets = 4;
    const float Radius = 3f;

    public static void Build()
    {
        GameManager manager = StageSceneBuilder.Manager();
        RouletteStage roulette = global::Build.Obj<RouletteStage>("RouletteStage");
        StageWorldBuilder.Create(manager, stages => Stage(stages, roulette));
        StageUIBuilder.Create(manager);

        Image emblem = global::Build.Image("RouletteGold", manager.canvasBase, new Vector2(-250f, 450f), new Vector2(80f, 80f));
        global::Build.Text("RouletteGoldText", emblem.transform, "+ 0", new Vector2(90f, 0f));
        roulette.rouletteGoldUI = emblem.gameObject;
        roulette.rouletteSpeed = 100f;
        // Point sets, one picked at random; a short set is topped up with random tens.
        roulette.roulettePoints = new[] { "10,20,50,100", "50,100,50,100", "100,200" };
    }

    // The roulette's stage, camera spots as stage 1's; the wheel stands where the view first looks.
    static void Stage(Transform stages, RouletteStage roulette)
    {
        Stage stage = StageWorldBuilder.Stage("Roulette", stages);
        Transform t = stage.transform;
        stage.playTime = -1f;
        roulette.rouletteStage = stage;

        // The wheel turns about y; the first target starts in front, on the view's line.
        GameObject wheel = global::Build.Obj("RouletteWheel", t);
        global::Build.Model("Disc", wheel.transform, "Cylinder", global::Build.Material("Wheel", Color.yellow), new Vector3(0f, 0.05f, 0f), new Vector3(2f * Radius + 1.5f, 0.05f, 2f * Radius + 1.5f));
        // The hub in the middle stops a shot before the targets behind it.
        StageWorldBuilder.Ground("Hub", wheel.transform, "Cylinder", new Vector3(0f, 1.5f, 0f), new Vector3(2f, 1.5f, 2f));
        roulette.rouletteObject = wheel;
        roulette.rouletteTargets = new RouletteObject[Targets];
        Material board = global::Build.Material("Board", Color.white);
        for (int i = 0; i < Targets; i++)
        {
            float angle = 360f / Targets * i * Mathf.Deg2Rad;
            roulette.rouletteTargets[i] = Target("Target" + (i + 1), wheel.transform, new Vector3(-Mathf.Sin(angle), 0f, -Mathf.Cos(angle)) * Radius, board);
        }
    }

    // A point target: a board with its collider and the point text above it, turned to the camera.
    static RouletteObject Target(string name, Transform wheel, Vector3 position, Material material)
    {
        GameObject go = global::Build.Obj(name, wheel, position);
        go.tag = "StaticObject";
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 1f, 0f);
        box.size = new Vector3(1.2f, 2f, 1.2f);
        global::Build.Model("Board", go.transform, "Cube", material, new Vector3(0f, 1f, 0f), new Vector3(1.2f, 2f, 1.2f));
        RouletteObject target = go.AddComponent<RouletteObject>();
        target.pointText = global::Build.Obj<TextMesh>("Points", go.transform, new Vector3(0f, 2.5f, 0f));
        target.pointText.gameObject.AddComponent<ObjectBillboard>();
        return target;
    }
}
