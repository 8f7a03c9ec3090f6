using System.Collections.Generic;
using System.IO;
using LoadSaveModule;
using UnityEngine;
using Xunit;

public class SaveLoadTests
{
    static List<string> LogOf(System.Action action)
    {
        List<string> log = new List<string>();
        LogCallback add = (text, stack, type) => log.Add(text);
        Application.logMessageReceived += add;
        try
        {
            action();
        }
        finally
        {
            Application.logMessageReceived -= add;
        }
        return log;
    }

    [Fact]
    public void SaveWritesPlayerDatAndLoadLogsIt()
    {
        MonoBehaviourLoadSaveModule module = SaveLoadScene.Build();
        // A longer old file is replaced whole.
        File.WriteAllText(SaveLoadScene.FilePath, "{\"health\":1.0,\"experience\":2.0}          ");
        module.Save();
        Assert.Equal("{\"health\":5.0,\"experience\":10.0}", File.ReadAllText(SaveLoadScene.FilePath));
        Assert.Equal(new[] { "5 10" }, LogOf(module.Load));
    }

    [Fact]
    public void LoadWithNoFileDoesNothing()
    {
        MonoBehaviourLoadSaveModule module = SaveLoadScene.Build();
        File.Delete(SaveLoadScene.FilePath);
        Assert.Empty(LogOf(module.Load));
        Assert.False(File.Exists(SaveLoadScene.FilePath));
    }
}
