// Scene "sender": a host and a remote client's player, both with NetworkSenderModule; the local
// player's ExampleOfUsage sends a colour for a target through the server, and its eight toggles
// say where it applies, in positive logic (apply where a rule matches) or negative (unless one cancels).
using System;
using NetworkSenderModule;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Sender = NetworkSenderModule.NetworkSenderModule;

public static class SenderScene
{
    public class World
    {
        public GameObject local;   // the host's own player
        public GameObject remote;  // a remote client's player, as the server sees it
        public GameObject target;
        public ExampleOfUsage usage;
        public Toggle[] toggles;   // the eight toggles, in the order of ExampleOfUsage's fields

        // Sets the toggles as a player would click them, then presses "send"; returns the target's colour.
        public Color Send(bool positive, GameObject receiver, Color color, params string[] on)
        {
            foreach (Toggle t in toggles)
                t.isOn = Array.IndexOf(on, t.name) >= 0;
            usage.m_usePositiveLogic.isOn = positive;
            usage.m_reciever = receiver;
            usage.m_color = color;
            usage.SendMessageTargetToReviever();
            return usage.m_target.GetComponent<MeshRenderer>().materials[0].color;
        }
    }

    static Toggle AddToggle(Transform panel, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(panel, false);
        return go.AddComponent<Toggle>();
    }

    public static World Build()
    {
        Host.Reset();
        Sender.m_singleton = null;
        // Player prefab: identity, sender, a body mesh, ExampleOfUsage with its panel of toggles.
        GameObject prefab = new GameObject("Player");
        prefab.AddComponent<NetworkIdentity>();
        prefab.AddComponent<Sender>();
        prefab.AddComponent<MeshRenderer>().sharedMaterial = new Material("Skin");
        ExampleOfUsage u = prefab.AddComponent<ExampleOfUsage>();
        GameObject panel = new GameObject("Toggles");
        panel.AddComponent<Canvas>();
        panel.transform.SetParent(prefab.transform, false);
        Transform p = panel.transform;
        u.m_applyOnServer = AddToggle(p, "applyOnServer");
        u.m_applyOnSelfThroughServer = AddToggle(p, "applyOnSelfThroughServer");
        u.m_applyOnOtherClients = AddToggle(p, "applyOnOtherClients");
        u.m_applyOnOtherClientsAndServer = AddToggle(p, "applyOnOtherClientsAndServer");
        u.m_applyOnSelfLocally = AddToggle(p, "applyOnSelfLocally");
        u.m_applyOnReciever = AddToggle(p, "applyOnReciever");
        u.m_applyOnRecieverWithServer = AddToggle(p, "applyOnRecieverWithServer");
        u.m_usePositiveLogic = AddToggle(p, "usePositiveLogic");
        Host.MakePrefab(prefab);

        World w = new World();
        NetworkManager manager = new GameObject("NetworkManager").AddComponent<NetworkManager>();
        manager.playerPrefab = prefab;
        w.target = new GameObject("Cube");
        w.target.AddComponent<MeshRenderer>().sharedMaterial = new Material("Default");
        w.target.AddComponent<NetworkIdentity>();
        Host.Step();
        manager.StartHost();
        NetworkServer.Spawn(w.target);
        // A client joins: the server spawns its player, not local here.
        w.remote = UnityEngine.Object.Instantiate(prefab);
        w.remote.name = "RemotePlayer";
        w.remote.GetComponent<NetworkIdentity>().connectionToClient = new NetworkConnection();
        NetworkServer.Spawn(w.remote);
        Host.Step();
        w.local = Sender.m_singleton.gameObject;
        w.local.name = "HostPlayer";
        w.usage = w.local.GetComponent<ExampleOfUsage>();
        w.usage.m_target = w.target;
        w.toggles = w.local.GetComponentsInChildren<Toggle>();
        return w;
    }

    static void Case(World w, bool positive, GameObject receiver, Color color, params string[] on)
    {
        Color got = w.Send(positive, receiver, color, on);
        Console.WriteLine((positive ? "positive" : "negative") + ", to " + receiver.name + ", [" + string.Join(", ", on)
            + "]: sends " + color + ", Cube " + got + (got == color ? " (applied)" : " (not applied)"));
    }

    public static void Run()
    {
        World w = Build();
        Console.WriteLine("Sender singleton: " + Sender.m_singleton.name + "; ExampleOfUsage kept on HostPlayer "
            + (w.usage != null) + ", on RemotePlayer " + (w.remote.GetComponent<ExampleOfUsage>() != null));
        Console.WriteLine("Cube starts " + w.target.GetComponent<MeshRenderer>().materials[0].color);
        Color yellow = new Color(1, 1, 0);
        Case(w, true, w.remote, Color.red, "applyOnSelfLocally");
        Case(w, true, w.remote, Color.green, "applyOnServer");
        Case(w, true, w.remote, Color.blue, "applyOnReciever");
        Case(w, true, w.local, Color.blue, "applyOnRecieverWithServer");
        Case(w, true, w.remote, yellow, "applyOnOtherClientsAndServer");
        Case(w, false, w.remote, Color.red);
        Case(w, false, w.local, Color.red, "applyOnServer");
        Case(w, false, w.remote, Color.green, "applyOnServer");
        Case(w, false, w.remote, yellow, "applyOnOtherClientsAndServer");
    }
}
