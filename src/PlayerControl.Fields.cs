using UnityEngine;
using UnityEngine.Networking;

public partial class PlayerControl : NetworkBehaviour
{
    public GameObject m_camera;
    public GameObject m_barOfHpOnTheHead;
    public GameObject PlayerUIGOInst;

    // UNET's generated callers; on the host a command runs at once.
    public void CallCmdAskToSendInitStats(GameObject go)
    {
        CmdAskToSendInitStats(go);
    }

    public void CallCmdUnregisterSelf(GameObject instance)
    {
        CmdUnregisterSelf(instance);
    }

    public void CallCmdAddSomeSt(float x)
    {
        CmdAddSomeSt(x);
    }
}
