using System.IO;
using lorveVel;
using UnityEngine;
using Xunit;

// J1, J19: the saves a first launch writes and reads back; the tables the launch reads.
public class LaunchDataTests : GameTest
{
    static readonly string[] SaveFiles = { "GameOptionSettings.data", "StageSaveDatas.data", "UnlockItemSaveDatas.data", "InventorySaveDatas.data" };

    [Fact]
    public void FirstLaunchWritesDefaultSavesThatAFreshLoadReadsBack()
    {
        LocalFile file = Singleton<LocalFile>.Instance;
        file.Initialized();

        foreach (string name in SaveFiles) Assert.True(File.Exists(Path.Combine(dataDir, name)), name);
        Assert.Equal("FBI White", file.inventorySaveData.selectSkin);
        Assert.Equal("Applause", file.inventorySaveData.selectDance);
        Assert.Equal(LocalFile.DefaultWeapon, file.inventorySaveData.selectWeapon);
        Assert.Contains("SVD", file.inventorySaveData.weapons);
        Assert.Equal(1, file.StageSaveData.sceneStage);
        Assert.Equal(0, file.GameOptionData.gold);

        file.GameOptionData.gold = 250;
        file.GameOptionSave();
        file.UpdateSceneStage(3);
        file.AddSkin("FBI Black");
        file.InventorySaveDataSave();

        Engine.Reset();
        LocalFile fresh = Singleton<LocalFile>.Instance;
        Assert.NotSame(file, fresh);
        fresh.Initialized();
        Assert.Equal(250, fresh.GameOptionData.gold);
        Assert.Equal(3, fresh.StageSaveData.sceneStage);
        Assert.True(fresh.HaveSkin("FBI Black"));
        Assert.True(fresh.UseSkin("FBI White"));
    }

    [Fact]
    public void TablesReadTheStageAndUnlockRows()
    {
        TableManager.Instance.Initialized();

        Assert.Equal("Stages", TableManager.Instance.GetStageScene(1));
        Assert.Equal("Sniper", TableManager.Instance.GetStageShootingType(1));
        Assert.True(TableManager.Instance.IsRouletteStage(4));
        Assert.False(TableManager.Instance.IsRouletteStage(1));
        Assert.True(TableManager.Instance.UnlockItemContains(1));
        Assert.Equal("Skin", TableManager.Instance.GetUnlockItemType(1));
        Assert.Equal(100, TableManager.Instance.GetUnlockItemDesiredValue(1));
        Assert.True(TableManager.Instance.UnlockItemImmediately(1));
    }

    [Fact]
    public void CsvReadKeepsQuotedCommasDecodesMarksAndSkipsRowsWithoutKey()
    {
        Resources.Register("TestTable", new TextAsset("key,name,note\r\n1,\"Smith, John\",a<c>b<br>c\n,lost,row\n2,plain"));

        var rows = EvnoraFunc.CSVRead("TestTable");

        Assert.Equal(2, rows.Count);
        Assert.Equal("Smith, John", rows["1"]["name"]);
        Assert.Equal("a,b\nc", rows["1"]["note"]);
        Assert.Equal("plain", rows["2"]["name"]);
        Assert.False(rows["2"].ContainsKey("note"));
    }
}
