/*
 * The local player's sender colours a target cube with a colour sent through the server. The tests
 * check which rule flags, under positive or negative logic, let the colour land on the host. The
 * last test calls the Rpc on a plain client for the same check.
 */
using UnityEngine;
using UnityEngine.Networking;
using Xunit;
using Sender = NetworkSenderModule.NetworkSenderModule;

public class SenderTests
{
    /// <summary>
    /// Counts sends so that each colour is new, and a match can only come from the send just made.
    /// </summary>
    static int s_sent;

    // Sends a colour not sent before and tells whether the target took it.
    static bool Applies(SenderScene.World w, bool positive, GameObject receiver, params string[] on)
    {
        // The red channel goes 0.01, 0.02 and so on, one step per send.
        Color color = new Color(++s_sent / 100f, 0.5f, 0.5f);
        return w.Send(positive, receiver, color, on) == color;
    }

    [Fact]
    public void LocalPlayerColoursTheTargetThroughTheServer()
    {
        SenderScene.World w = SenderScene.Build();
        Assert.Same(w.local.GetComponent<Sender>(), Sender.m_singleton);
        Assert.True(w.usage != null);
        Assert.True(w.remote.GetComponent<NetworkSenderModule.ExampleOfUsage>() == null);
        // Without a receiver nothing is sent.
        Assert.Equal(Color.white, w.Send(true, null, Color.blue, "applyOnServer", "applyOnSelfLocally"));
    }

    [Fact]
    public void PositiveLogicAppliesWhereARuleMatchesOnTheHost()
    {
        SenderScene.World w = SenderScene.Build();
        Assert.True(Applies(w, true, w.remote, "applyOnSelfLocally"));
        Assert.True(Applies(w, true, w.remote, "applyOnServer"));
        Assert.False(Applies(w, true, w.remote));
        // The host is the server: rules for plain clients or a plain receiver leave it alone.
        Assert.False(Applies(w, true, w.local, "applyOnReciever"));
        Assert.False(Applies(w, true, w.remote, "applyOnOtherClients"));
        Assert.True(Applies(w, true, w.local, "applyOnRecieverWithServer"));
        Assert.False(Applies(w, true, w.remote, "applyOnRecieverWithServer"));
        Assert.True(Applies(w, true, w.remote, "applyOnOtherClientsAndServer"));
        Assert.False(Applies(w, true, w.local, "applyOnOtherClientsAndServer"));
        Assert.False(Applies(w, true, w.local, "applyOnSelfThroughServer"));
        // Once the usage targets the local player, the self-through-server rule applies.
        w.usage.m_target = w.local;
        Assert.True(Applies(w, true, w.local, "applyOnSelfThroughServer"));
    }

    [Fact]
    public void NegativeLogicAppliesUnlessARuleCancels()
    {
        SenderScene.World w = SenderScene.Build();
        // On the host, negative logic with no rules leaves the cube alone, while applyOnServer
        // applies it.
        Assert.False(Applies(w, false, w.local));
        Assert.False(Applies(w, false, w.remote, "applyOnOtherClients", "applyOnReciever"));
        Assert.True(Applies(w, false, w.local, "applyOnServer"));
        Assert.True(Applies(w, false, w.remote, "applyOnServer"));
        Assert.False(Applies(w, false, w.remote, "applyOnRecieverWithServer"));
        Assert.True(Applies(w, false, w.local, "applyOnRecieverWithServer"));
        Assert.True(Applies(w, false, w.remote, "applyOnOtherClientsAndServer"));
        w.usage.m_target = w.local;
        // With the target set to the local player, applyOnServer alone no longer applies; adding
        // applyOnSelfThroughServer applies it again.
        Assert.False(Applies(w, false, w.local, "applyOnServer"));
        Assert.True(Applies(w, false, w.local, "applyOnServer", "applyOnSelfThroughServer"));
    }

    [Fact]
    public void NegativeLogicOnAPlainClientKeepsItsReceiverAndClientsRules()
    {
        // A client with no server here; the Rpc arrives as the server sends it.
        Host.Reset();
        new GameObject("NetworkManager").AddComponent<NetworkManager>().StartClient();
        GameObject me = new GameObject("ClientPlayer"), other = new GameObject("OtherPlayer"), cube = new GameObject("Cube");
        me.AddComponent<NetworkIdentity>().isLocalPlayer = true;
        Sender sender = me.AddComponent<Sender>();
        cube.AddComponent<NetworkIdentity>();
        cube.AddComponent<MeshRenderer>().sharedMaterial = new Material("Default");
        Host.Step();
        // Calls the Rpc directly with only the clients and receiver flags free and returns the
        // cube's colour.
        Color Rpc(bool isForClients, bool isForReciever, GameObject receiver, Color color)
        {
            sender.RpcSendTargetToClient(false, false, isForClients, false, isForReciever, false, false, receiver, cube, color);
            return cube.GetComponent<MeshRenderer>().materials[0].color;
        }
        // The receiver rule applies when the receiver is this player, and the clients rule applies
        // when it is another. With neither flag, or with the clients rule while this player is the
        // receiver, the earlier blue stays.
        Assert.Equal(Color.red, Rpc(false, true, me, Color.red));
        Assert.Equal(Color.blue, Rpc(true, false, other, Color.blue));
        Assert.Equal(Color.blue, Rpc(false, false, other, Color.green));
        Assert.Equal(Color.blue, Rpc(true, false, me, Color.green));
    }
}
