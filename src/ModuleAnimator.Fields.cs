using UnityEngine;
using UnityEngine.Networking;

public partial class ModuleAnimator : NetworkBehaviour
{
    // The magic shield object.
    public GameObject MS;

    // UNET's generated callers; on the host a command runs at once.
    public void CallCmdSetAttackSkeletonAnimation(bool state)
    {
        CmdSetAttackSkeletonAnimation(state);
    }

    public void CallCmdSetRunningSkeletonAnimation(bool state)
    {
        CmdSetRunningSkeletonAnimation(state);
    }
}
