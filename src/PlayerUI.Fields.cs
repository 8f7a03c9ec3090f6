using UnityEngine;

public partial class PlayerUI : MonoBehaviour
{
    // The scoreboard, holding the BoardBuilder; shown while Tab is held.
    public GameObject m_handleScore;
}
