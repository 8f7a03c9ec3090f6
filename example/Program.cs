// The start: builds a scene's objects as its Unity scene and prefabs would, runs frames with the
// input a player would give, and prints what the scripts changed.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "arena";
        UnityEngine.Random.InitState(1);
        switch (scene)
        {
            case "arena": ArenaScene.Run(); break;
            case "inventory": InventoryScene.Run(); break;
            case "topdown": TopDownScene.Run(); break;
            case "brains": BrainsScene.Run(); break;
            case "saveload": SaveLoadScene.Run(); break;
            case "sender": SenderScene.Run(); break;
            default:
                Console.WriteLine("unknown scene '" + scene + "': arena, inventory, topdown, brains, saveload or sender");
                return 2;
        }
        return 0;
    }
}
