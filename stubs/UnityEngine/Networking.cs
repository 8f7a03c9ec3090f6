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
        public int connectionId = -1;

        public NetworkConnection(int connectionId)
        {
            this.connectionId = connectionId;
        }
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
                NetworkIdentity identity = FindIdentity();
                return identity != null && identity.isLocalPlayer;
            }
        }

        public NetworkConnection connectionToClient
        {
            get
            {
                NetworkIdentity identity = FindIdentity();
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

        // The identity sits on this object (UNET's rule); a parent's is accepted too.
        private NetworkIdentity FindIdentity()
        {
            if (gameObject == null)
            {
                return null;
            }
            return gameObject.GetComponentInParent<NetworkIdentity>();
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

        /// <summary>Makes the object known to clients. Needs an active server.</summary>
        public static void Spawn(GameObject obj)
        {
            if (!s_active)
            {
                Debug.LogWarning("SpawnObject for " + obj + ", NetworkServer is not active. Cannot spawn objects without an active server.");
                return;
            }
            if (obj == null)
            {
                Debug.LogError("SpawnObject: the object is null.");
                return;
            }
            if (!s_spawned.Contains(obj))
            {
                s_spawned.Add(obj);
            }
        }

        /// <summary>Forgets a spawned object; the object itself stays (the caller destroys it).</summary>
        public static void UnSpawn(GameObject obj)
        {
            if (obj == null)
            {
                Debug.LogError("UnSpawn: the object is null.");
                return;
            }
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
        public static List<Transform> startPositions = new List<Transform>();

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

        // The first manager becomes the singleton and survives scene loads; a later one is a duplicate and is destroyed.
        private void Awake()
        {
            if (singleton != null && singleton != this)
            {
                Debug.LogWarning("Multiple NetworkManagers detected in the scene. Only one NetworkManager can exist at a time. The duplicate NetworkManager will be destroyed.");
                Destroy(gameObject);
                return;
            }
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        public static void RegisterStartPosition(Transform start)
        {
            if (start != null && !startPositions.Contains(start))
            {
                startPositions.Add(start);
            }
        }

        /// <summary>The next start position, round-robin; null when there is none.</summary>
        public Transform GetStartPosition()
        {
            startPositions.RemoveAll(t => t == null);
            if (startPositions.Count == 0)
            {
                return null;
            }
            if (s_startPositionIndex >= startPositions.Count)
            {
                s_startPositionIndex = 0;
            }
            Transform start = startPositions[s_startPositionIndex];
            s_startPositionIndex = (s_startPositionIndex + 1) % startPositions.Count;
            return start;
        }

        /// <summary>Starts the server and its local client, and spawns playerPrefab as the local player.</summary>
        public NetworkClient StartHost()
        {
            if (NetworkServer.active)
            {
                Debug.LogError("StartServer listen failed: a server is already running on port " + networkPort + ".");
                return null;
            }
            NetworkServer.SetActive(true);
            NetworkClient.SetActive(true);
            m_client = new NetworkClient("localhost", networkPort);
            s_localConnection = new NetworkConnection(0);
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
            if (playerPrefab == null)
            {
                Debug.LogError("The PlayerPrefab is empty on the NetworkManager. Please setup a PlayerPrefab object.");
                return;
            }
            if (playerPrefab.GetComponent<NetworkIdentity>() == null)
            {
                Debug.LogError("The PlayerPrefab does not have a NetworkIdentity. Please add a NetworkIdentity to the player prefab.");
                return;
            }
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
            startPositions = new List<Transform>();
            s_startPositionIndex = 0;
            s_localConnection = null;
            NetworkServer.Reset();
            NetworkClient.Reset();
        }
    }
}
