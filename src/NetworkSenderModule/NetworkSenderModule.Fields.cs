/*
 * Gives NetworkSenderModule two public wrappers that pass their ten arguments unchanged, in order,
 * to CmdSendTargetToClient and RpcSendTargetToClient.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace NetworkSenderModule {
    public partial class NetworkSenderModule : NetworkBehaviour {
        // UNET's generated callers; on the host the command and the rpc run at once.
        public void CallCmdSendTargetToClient(bool isForServer, bool isForSelf, bool isForClients, bool isForClientsWithServer,
            bool isForReciever, bool isForRecieverWithServer, bool isPositiveLogic, GameObject reciever, GameObject target, Color color) {
            // The argument order must match the command's parameter list, since all seven flags
            // are bools and a swap would still compile.
            CmdSendTargetToClient(isForServer, isForSelf, isForClients, isForClientsWithServer,
                isForReciever, isForRecieverWithServer, isPositiveLogic, reciever, target, color);
        }

        public void CallRpcSendTargetToClient(bool isForServer, bool isForSelf, bool isForClients, bool isForClientsWithServer,
            bool isForReciever, bool isForRecieverWithServer, bool isPositiveLogic, GameObject reciever, GameObject target, Color color) {
            RpcSendTargetToClient(isForServer, isForSelf, isForClients, isForClientsWithServer,
                isForReciever, isForRecieverWithServer, isPositiveLogic, reciever, target, color);
        }
    }
}
