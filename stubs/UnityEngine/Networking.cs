// Stand-in for Unity's UNET networking (UnityEngine.Networking), run in one process: the host is the server and its own local client; there is no network.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    /// <summary>Marks a method the client asks the server to run. Plain marker: the callers call it directly.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute
    {
    }

    /// <summary>Marks a method the server runs on every client. Plain marker.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientRpcAttribute : Attribute
    {
    }

    /// <summary>Marks a method the server runs on one client's connection. Plain marker.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class TargetRpcAttribute : Attribute
    {
    }

    /// <summary>A connection between the server and one client; here only the host's local one.</summary>
    public class NetworkConnection
    {
    }

    /// <summary>Reads serialized state; nothing is ever sent, so it holds nothing.</summary>
    public class NetworkReader
    {
    }

    /// <summary>Writes serialized state; nothing is ever sent, so it holds nothing.</summary>
    public class NetworkWriter
    {
    }

    /// <summary>Gives a GameObject its network identity: whether it is the local player, and its owner's connection.</summary>
    public class NetworkIdentity : MonoBehaviour
    {
        /// <summary>True on the player object of this process's client. Set by StartHost, or by the host program.</summary>
        public bool isLocalPlayer { get; set; }

        /// <summary>The connection of the client that owns this object (the host's local one for its player). Set by StartHost, or by the host program.</summary>
        public NetworkConnection connectionToClient { get; set; }
    }

    /// <summary>Base class of networked scripts.</summary>
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer
        {
            get { return NetworkServer.active; }
        }

        public bool isLocalPlayer
        {
            get
            {
                NetworkIdentity identity = GetComponent<NetworkIdentity>();
                return identity != null && identity.isLocalPlayer;
            }
        }

        public NetworkConnection connectionToClient
        {
            get
            {
                NetworkIdentity identity = GetComponent<NetworkIdentity>();
                return identity != null ? identity.connectionToClient : null;
            }
        }

        /// <summary>Writes this script's state for clients; returns whether anything was written.</summary>
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            return false;
        }

        /// <summary>Reads this script's state sent by the server.</summary>
        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }
    }

    /// <summary>The server side: whether it runs, and the objects it spawned.</summary>
    public static class NetworkServer
    {
        private static bool s_active;
        private static readonly List<GameObject> s_spawned = new List<GameObject>();

        public static bool active
        {
            get { return s_active; }
        }

        /// <summary>Makes the object known to clients.</summary>
        public static void Spawn(GameObject obj)
        {
            s_spawned.Add(obj);
        }

        /// <summary>Forgets a spawned object; the object itself stays (the caller destroys it).</summary>
        public static void UnSpawn(GameObject obj)
        {
            s_spawned.Remove(obj);
        }

        internal static void SetActive(bool value)
        {
            s_active = value;
        }

        // Destroys every spawned object still alive and forgets them all.
        internal static void DestroyAllSpawned()
        {
            List<GameObject> spawned = new List<GameObject>(s_spawned);
            s_spawned.Clear();
            foreach (GameObject go in spawned)
            {
                if (go != null)
                {
                    Object.Destroy(go);
                }
            }
        }

        internal static void Reset()
        {
            s_active = false;
            s_spawned.Clear();
        }
    }

    /// <summary>The client side. In one process the host's client is local; a remote client contacts nothing.</summary>
    public class NetworkClient
    {
        private static bool s_active;

        private readonly string m_serverIp;
        private readonly int m_serverPort;

        internal NetworkClient(string serverIp, int serverPort)
        {
            m_serverIp = serverIp;
            m_serverPort = serverPort;
        }

        public static bool active
        {
            get { return s_active; }
        }

        public string serverIp
        {
            get { return m_serverIp; }
        }

        public int serverPort
        {
            get { return m_serverPort; }
        }

        internal static void SetActive(bool value)
        {
            s_active = value;
        }

        internal static void Reset()
        {
            s_active = false;
        }
    }

    /// <summary>Starts and stops the host or a client, and spawns the host's player.</summary>
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;

        private static List<Transform> s_startPositions = new List<Transform>();
        private static int s_startPositionIndex;
        private static NetworkConnection s_localConnection;

        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public GameObject playerPrefab;
        public List<GameObject> spawnPrefabs = new List<GameObject>();

        private NetworkClient m_client;

        /// <summary>The client this manager started, null when none runs.</summary>
        public NetworkClient client
        {
            get { return m_client; }
        }

        // The manager becomes the singleton and survives scene loads.
        private void Awake()
        {
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        public static void RegisterStartPosition(Transform start)
        {
            s_startPositions.Add(start);
        }

        /// <summary>The next start position, round-robin; null when there is none.</summary>
        public Transform GetStartPosition()
        {
            if (s_startPositions.Count == 0)
            {
                return null;
            }
            Transform start = s_startPositions[s_startPositionIndex];
            s_startPositionIndex = (s_startPositionIndex + 1) % s_startPositions.Count;
            return start;
        }

        /// <summary>Starts the server and its local client, and spawns playerPrefab as the local player.</summary>
        public NetworkClient StartHost()
        {
            NetworkServer.SetActive(true);
            NetworkClient.SetActive(true);
            m_client = new NetworkClient("localhost", networkPort);
            s_localConnection = new NetworkConnection();
            Debug.Log("Host started on port " + networkPort + ": server and local client active.");
            AddLocalPlayer();
            return m_client;
        }

        /// <summary>Marks a client active for networkAddress:networkPort. Nothing is contacted.</summary>
        public NetworkClient StartClient()
        {
            NetworkClient.SetActive(true);
            m_client = new NetworkClient(networkAddress, networkPort);
            Debug.Log("Client connecting to " + networkAddress + ":" + networkPort);
            return m_client;
        }

        /// <summary>Stops server and client and destroys what the server spawned; does nothing when nothing runs.</summary>
        public void StopHost()
        {
            if (!NetworkServer.active && !NetworkClient.active)
            {
                return;
            }
            bool wasServer = NetworkServer.active;
            NetworkServer.SetActive(false);
            NetworkClient.SetActive(false);
            NetworkServer.DestroyAllSpawned();
            m_client = null;
            s_localConnection = null;
            Debug.Log(wasServer ? "Host stopped." : "Client stopped.");
        }

        private void AddLocalPlayer()
        {
            Transform start = GetStartPosition();
            GameObject player = start != null
                ? Instantiate(playerPrefab, start.position, start.rotation)
                : Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
            // Marked before the next frame, when the player's Start reads isLocalPlayer.
            NetworkIdentity identity = player.GetComponent<NetworkIdentity>();
            identity.isLocalPlayer = true;
            identity.connectionToClient = s_localConnection;
            NetworkServer.Spawn(player);
        }

        /// <summary>Puts every static of the networking stand-in back to its start.</summary>
        internal static void ResetStatics()
        {
            singleton = null;
            s_startPositions = new List<Transform>();
            s_startPositionIndex = 0;
            s_localConnection = null;
            NetworkServer.Reset();
            NetworkClient.Reset();
        }
    }
}
