using UnityEngine;

// The scene "Stages" of StageTable.csv: the GameManager with its world (camera, controller,
// effects, sounds, the numbered stages) and its UI.
public static class StageSceneBuilder
{
    public static void Build()
    {
        GameManager manager = Manager();
        StageWorldBuilder.Create(manager);
        StageUIBuilder.Create(manager);
    }

    // The GameManager with its data, health and fever count (the roulette scene's too).
    public static GameManager Manager()
    {
        GameManager manager = global::Build.Obj<GameManager>("GameManager");
        manager.gameData = GameDataBuilder.Create();
        manager.health = 10;
        manager.feverTimeCount = 3;
        return manager;
    }
}
