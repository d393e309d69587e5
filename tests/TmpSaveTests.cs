using System.IO;
using lorveVel;
using Xunit;
public class TmpSaveTests : GameTest
{
    [Fact]
    public void MakeSaves()
    {
        Launch();
        foreach (int s in new[] { 2, 3 })
        {
            LocalFile.Instance.UpdateSceneStage(s);
            LocalFile.Instance.UpdateRankStage(s);
            string dir = "/tmp/i7/s" + s;
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(dataDir)) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)), true);
        }
    }
}
