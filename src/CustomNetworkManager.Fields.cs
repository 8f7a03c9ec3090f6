using UnityEngine;
using UnityEngine.Networking;

public partial class CustomNetworkManager : NetworkManager {
    // The menu canvas, shown in scene 0 only.
    public GameObject m_Canvas;
}
