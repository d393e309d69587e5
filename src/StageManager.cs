/*
 * Tracks which stage is being played and switches on the matching child of the scene object named
 * Stages. Initialized loads the saved rank and scene stage and defaults either one to 1 when it
 * was saved as 0. GetStage turns the scene stage into a five-digit child name, activates that
 * child and returns its Stage component. On roulette stages, as flagged by TableManager, the child
 * name comes from RouletteStage instead.
 */
using UnityEngine;
using lorveVel;

public class StageManager : Singleton<StageManager> 
{           
    public int point = 0;
    int sceneStage;
    int rankStage;
    public int SceneStage { get { return sceneStage; } set { sceneStage = value; } }
    public int RankStage { get { return rankStage; } set { rankStage = value; } }
    protected StageManager(){}
    public Stage Initialized()
    {
        point = 0;        
        rankStage = LocalFile.Instance.StageSaveData.rankStage;
        if(rankStage == 0) rankStage = 1;

        sceneStage = LocalFile.Instance.StageSaveData.sceneStage;
        return GetRealStage();
    }
    /// <summary>
    /// With no scene stage set, takes the first active child under Stages and adopts its name as
    /// the scene stage, so that name must parse as an integer; otherwise defers to GetStage.
    /// </summary>
    Stage GetEditorStage()
    {
        Stage stage = null;
        if(StageManager.Instance.SceneStage == 0)
        {
            GameObject stages = GameObject.Find("Stages");        
            for(int i=0; i<stages.transform.childCount; i++)
            {
                Transform t = stages.transform.GetChild(i);
                if(t.gameObject.activeSelf)
                {
                    stage = t.GetComponent<Stage>();
                    sceneStage = int.Parse(t.gameObject.name);
                    break;
                }
            }
        }
        else
        {
            stage = GetStage();
        }
        
        return stage;
    }
    Stage GetRealStage()
    {
        if(sceneStage == 0) sceneStage = 1; 
        return GetStage();
    }
    /// <summary>
    /// Every active child is turned off and a child whose name matches is turned on; scene stage 12
    /// looks for "00012". Returns null when no child matches.
    /// </summary>
    Stage GetStage()
    {
        Stage stage = null;        
        GameObject stages = GameObject.Find("Stages");
        
        string activeStage = sceneStage.ToString("D5");
        CheckRouletteStage(ref activeStage);
        for(int i=0; i<stages.transform.childCount; i++)
        {
            Transform t = stages.transform.GetChild(i);
            if(t.gameObject.activeSelf)
            {
                t.gameObject.SetActive(false);
            }
            
            if(t.gameObject.name == activeStage)            
            {
                t.gameObject.SetActive(true);
                stage = t.GetComponent<Stage>();
            }
        }

        return stage;
    }
    /// <summary>
    /// Toggles two children by zero-padded name and leaves the others as they are; a name that
    /// matches nothing is skipped.
    /// </summary>
    public void SwapStage(int disibledStage, int enableStage)
    {
        GameObject stages = GameObject.Find("Stages");
        string enableStageName = enableStage.ToString("D5");
        string disibledStageName = disibledStage.ToString("D5");        
        for(int i=0; i<stages.transform.childCount; i++)
        {
            Transform t = stages.transform.GetChild(i);            
            if(t.gameObject.name == disibledStageName)            
            {
                t.gameObject.SetActive(false);
            }
            
            if(t.gameObject.name == enableStageName)            
            {
                t.gameObject.SetActive(true);
            }
        }
    }
    public bool IsRouletteStage()
    {
        return TableManager.Instance.IsRouletteStage(sceneStage);
    }
    /// <summary>
    /// The name is only replaced when a RouletteStage instance exists; otherwise the padded number
    /// is kept.
    /// </summary>
    void CheckRouletteStage(ref string activeStage)
    {
        if(IsRouletteStage() == true && RouletteStage.Instance != null)
        activeStage = RouletteStage.Instance.GetRouletteStageName();
    }
}
