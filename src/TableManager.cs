/*
 * Holds two CSV tables read through EvnoraFunc.CSVRead, each mapping row key to column name to
 * cell text, and offers typed lookups by integer key. Initialized loads each table only while it
 * is still null, so repeat calls, or tables assigned through the properties, keep the current
 * data. Rows are keyed by the key's decimal string, so 7 looks up row "7".
 */
using System.Collections.Generic;
using UnityEngine;

public class TableManager : Singleton<TableManager> 
{   
    Dictionary<string, Dictionary<string, string>> stages;
    Dictionary<string, Dictionary<string, string>> unlockItems;    
    public Dictionary<string, Dictionary<string, string>> Stages { get { return stages; } set { stages = value; } }
    public Dictionary<string, Dictionary<string, string>> UnlockItems { get { return unlockItems; } set { unlockItems = value; } }
    protected TableManager(){}
    public void Initialized()
    {        
        if(stages == null) stages = EvnoraFunc.CSVRead("StageTable");
        if(unlockItems == null) unlockItems = EvnoraFunc.CSVRead("UnlockItemTable");
    }    
    //stages
    public string GetStageScene(int key)
    {        
        // Dictionary indexing throws KeyNotFoundException for an unknown row or column, so callers
        // must pass keys present in the table.
        return stages[key.ToString()]["scene"];
    }
    public string GetStageShootingType(int key)
    {
        return stages[key.ToString()]["ShootingType"];
    }
    public string GetStageTargetType(int key)
    {
        return stages[key.ToString()]["TargetType"];
    }
    public string GetStageImage(int key)
    {
        return stages[key.ToString()]["Image"];
    }
    public string GetWantedImage(int key)
    {
        return stages[key.ToString()]["WantedImage"];
    }

    //UnlockItem
    public bool UnlockItemContains(int key)
    {
        // This is the only lookup that checks for the row first; the other unlock getters throw on
        // a missing key.
        return unlockItems.ContainsKey(key.ToString());
    }
    public string GetUnlockItemType(int key)
    {
        return unlockItems[key.ToString()]["Type"];
    }
    public string GetUnlockItemName(int key)
    {
        return unlockItems[key.ToString()]["Name"];
    }
    public int GetUnlockItemDesiredValue(int key)
    {
        // int.Parse throws on a blank or non-numeric cell.
        return int.Parse(unlockItems[key.ToString()]["DesiredValue"]);
    }
    public int GetUnlockItemDesiredValueStep(int key)
    {
        return int.Parse(unlockItems[key.ToString()]["DesiredValueStep"]);
    }
    public string GetUnlockItemDesiredType(int key)
    {
        return unlockItems[key.ToString()]["DesiredType"];
    }
    public bool UnlockItemImmediately(int key)
    {
        // Exact, case-sensitive match: "TRUE" gives true, while "true" or "1" gives false.
        return unlockItems[key.ToString()]["Immediately"] == "TRUE";
    }
    public bool IsRouletteStage(int key)
    {
        // An unknown stage key throws here instead of returning false; the null check only covers
        // a null cell.
        string targetType = TableManager.Instance.GetStageTargetType(key);
        return targetType != null && targetType.Equals("Roulette");
    }
}
