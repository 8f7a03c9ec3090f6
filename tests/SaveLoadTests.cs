/*
 * Save writes the module's health and experience as JSON to SaveLoadScene.FilePath, and Load logs
 * them as "health experience". When the file is missing, Load logs nothing and creates no file.
 */
using System.IO;
using LoadSaveModule;
using UnityEngine;
using Xunit;

public class SaveLoadTests
{
    [Fact]
    public void SaveWritesPlayerDatAndLoadLogsIt()
    {
        MonoBehaviourLoadSaveModule module = SaveLoadScene.Build();
        // A longer old file is replaced whole.
        File.WriteAllText(SaveLoadScene.FilePath, "{\"health\":1.0,\"experience\":2.0}          ");
        module.Save();
        Assert.Equal("{\"health\":5.0,\"experience\":10.0}", File.ReadAllText(SaveLoadScene.FilePath));
        Assert.Equal(new[] { "5 10" }, LogCapture.Of(module.Load));
    }

    [Fact]
    public void LoadWithNoFileDoesNothing()
    {
        MonoBehaviourLoadSaveModule module = SaveLoadScene.Build();
        File.Delete(SaveLoadScene.FilePath);
        Assert.Empty(LogCapture.Of(module.Load));
        Assert.False(File.Exists(SaveLoadScene.FilePath));
    }
}
