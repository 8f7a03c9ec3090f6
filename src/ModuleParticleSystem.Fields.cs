using UnityEngine;
using UnityEngine.Networking;

public partial class ModuleParticleSystem : NetworkBehaviour
{
    public GameObject m_bloodBlowPrefab;

    // UNET's generated caller; on the host the command runs at once.
    public void CallCmdStartBleedingSelf(float value)
    {
        CmdStartBleedingSelf(value);
    }
}
