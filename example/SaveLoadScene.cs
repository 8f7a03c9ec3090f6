// Scene "saveload": the save and load buttons' component writes player.dat in the persistent data
// folder and reads it back.
using System;
using System.Collections.Generic;
using System.IO;
using LoadSaveModule;
using UnityEngine;

public static class SaveLoadScene
{
    public static string FilePath
    {
        // The save file is always player.dat in Unity's persistent data folder.
        get { return Path.Combine(Application.persistentDataPath, "player.dat"); }
    }

    public static MonoBehaviourLoadSaveModule Build()
    {
        Host.Reset();
        MonoBehaviourLoadSaveModule module = new GameObject("SaveLoad").AddComponent<MonoBehaviourLoadSaveModule>();
        Host.Step();
        return module;
    }

    public static void Run()
    {
        MonoBehaviourLoadSaveModule module = Build();
        List<string> log = new List<string>();
        // Every logged message text is collected, and the handler stays attached for the rest of
        // Run.
        Application.logMessageReceived += (text, stack, type) => log.Add(text);

        // File.Delete does not throw when the file is absent, so the first Load always starts with
        // no save file.
        File.Delete(FilePath);
        module.Load();
        Console.WriteLine("Load with no player.dat: " + log.Count + " lines logged, file exists: " + File.Exists(FilePath));

        Console.WriteLine("Save (it logs the folder):");
        module.Save();
        Console.WriteLine("player.dat holds " + File.ReadAllText(FilePath));

        // The log is cleared so only the second Load's lines are printed.
        log.Clear();
        Console.WriteLine("Load (it logs health and experience):");
        module.Load();
        Console.WriteLine("logged: \"" + string.Join("\", \"", log) + "\"");
    }
}
