using UnityEngine;
using UnityEngine.Networking;

public partial class BotScript : NetworkBehaviour {
    public GameObject m_hpBar;
    // The closest enemy, found by m_triggerHandler.
    public GameObject m_target;
}
