/*
 * Declares five public GameObject references on the networked ManualBotsSpawner behaviour.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class ManualBotsSpawner : NetworkBehaviour {
    public GameObject m_canvasCommands;
    public GameObject m_buttons;
    public GameObject m_textForHost;
    public GameObject m_botPrefab;
    public GameObject m_botRedPrefab;
}
