/*
 * Checks the stage and unlock tables read by TableManager and the CSV reader under them. The first
 * test reads known rows; the second feeds the reader a registered text asset with quoting, marks,
 * an unkeyed row and a short row.
 */
using UnityEngine;
using Xunit;

// No job of its own: the rules the launch (J1, in StartTests) rests on, the tables it reads and
// the CSV reader under them.
public class LaunchDataTests : GameTest
{
    [Fact]
    public void TablesReadTheStageAndUnlockRows()
    {
        // Stage 1 plays in the Stages scene as a Sniper stage, stage 4 is a roulette stage, and
        // unlock key 1 is a Skin needing 100 that unlocks at once.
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
        // Row 1 holds a quoted comma and the marks <c> and <br>. The row with an empty first field
        // is dropped, and row 2 stops after its name.
        Resources.Register("TestTable", new TextAsset("key,name,note\r\n1,\"Smith, John\",a<c>b<br>c\n,lost,row\n2,plain"));

        var rows = EvnoraFunc.CSVRead("TestTable");

        Assert.Equal(2, rows.Count);
        Assert.Equal("Smith, John", rows["1"]["name"]);
        // The marks are turned into a comma and a newline after the fields are split, so they
        // never split a field.
        Assert.Equal("a,b\nc", rows["1"]["note"]);
        Assert.Equal("plain", rows["2"]["name"]);
        // A row with fewer fields than the header has no entry for the missing columns.
        Assert.False(rows["2"].ContainsKey("note"));
    }
}
