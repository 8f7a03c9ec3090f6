/*
 * Sends a colour change for a target object and applies it only on the machines the chosen rules
 * select. ExampleOfUsage, kept only on the local player, reads eight toggles, can colour the
 * target at once, then has the local NetworkSenderModule run the command on the server. The server
 * may colour the target itself, then calls the RPC on the receiver's module; each client running
 * it decides from the flags, whether it is the server, whether it is the receiver and whether the
 * target is its own player. Positive logic applies on the first matching rule; negative logic
 * applies unless a rule cancels.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace NetworkSenderModule {
    public partial class ExampleOfUsage : NetworkBehaviour {
        public Toggle m_applyOnServer;
        public Toggle m_applyOnSelfThroughServer;
        public Toggle m_applyOnOtherClients;
        public Toggle m_applyOnOtherClientsAndServer;
        public Toggle m_applyOnSelfLocally;
        public Toggle m_applyOnReciever;
        public Toggle m_applyOnRecieverWithServer;
        public Toggle m_usePositiveLogic;

        void Start() {
            // Instances on other players' objects remove this component, so only the local
            // player's toggles are used.
            if (!isLocalPlayer)
                Destroy(this);
        }

        public void SendMessageTargetToReviever() {
            if (m_reciever != null && m_target != null) {
                // Applied apart from the server round trip, so the sender sees the change even if
                // no later rule colours it here.
                if (m_applyOnSelfLocally.isOn)
                    m_target.GetComponent<MeshRenderer>().materials[0].color = m_color;

                if(NetworkSenderModule.m_singleton != null)
                NetworkSenderModule.m_singleton.CallCmdSendTargetToClient(
                    m_applyOnServer.isOn,
                    m_applyOnSelfThroughServer.isOn,
                    m_applyOnOtherClients.isOn,
                    m_applyOnOtherClientsAndServer.isOn,
                    m_applyOnReciever.isOn,
                    m_applyOnRecieverWithServer.isOn,
                    m_usePositiveLogic.isOn,
                    m_reciever,
                    m_target,
                    m_color);
            }
        }
    }

    public partial class NetworkSenderModule : NetworkBehaviour {
        /// <summary>
        /// Set on each machine to the local player's module; the RPC compares the receiver with its
        /// object to tell whether this machine is the receiver.
        /// </summary>
        public static NetworkSenderModule m_singleton;
        
        void Start() {
            if (isLocalPlayer)
                m_singleton = this;
        }

        [Command]
        #region NetworkCommand
        public void CmdSendTargetToClient(
            bool isForServer, 
            bool isForSelf,
            bool isForClients,
            bool isForClientsWithServer,
            bool isForReciever,
            bool isForRecieverWithServer,
            bool isPositiveLogic,
            GameObject reciever, 
            GameObject target, 
            Color color) {
            if (isPositiveLogic) {
                // The server colours the target here and forwards isForServer as false, so the
                // RPC's server rule does not fire again for this message.
                if (isForServer) {
                    target.GetComponent<MeshRenderer>().materials[0].color = color;

                    reciever.GetComponent<NetworkSenderModule>().CallRpcSendTargetToClient(
                    false,
                    isForSelf,
                    isForClients,
                    isForClientsWithServer,
                    isForReciever,
                    isForRecieverWithServer,
                    isPositiveLogic,
                    reciever,
                    target,
                    color);
                } else {
                    reciever.GetComponent<NetworkSenderModule>().CallRpcSendTargetToClient(
                        isForServer,
                        isForSelf,
                        isForClients,
                        isForClientsWithServer,
                        isForReciever,
                        isForRecieverWithServer,
                        isPositiveLogic,
                        reciever,
                        target,
                        color);
                }
            }
            else {
                // Negative logic forwards every flag unchanged; the server-side cancel rules are
                // judged in the RPC instead.
                reciever.GetComponent<NetworkSenderModule>().CallRpcSendTargetToClient(
                    isForServer,
                    isForSelf,
                    isForClients,
                    isForClientsWithServer,
                    isForReciever,
                    isForRecieverWithServer,
                    isPositiveLogic,
                    reciever,
                    target,
                    color);
            }
        }
        #endregion

        [ClientRpc]
        #region ClientRPC
        public void RpcSendTargetToClient(
            bool isForServer,
            bool isForSelf,
            bool isForClients,
            bool isForClientsWithServer,
            bool isForReciever,
            bool isForRecieverWithServer,
            bool isPositiveLogic,
            GameObject reciever,
            GameObject target,
            Color color) {
            // An else-if chain: only the first matching rule applies, and with none matching
            // nothing changes.
            if (isPositiveLogic) { //let's check, if our condition was true, apply our message
                if (isForServer && isServer) {
                    target.GetComponent<MeshRenderer>().materials[0].color = color;
                } else if (isForSelf && target.GetComponent<NetworkIdentity>().isLocalPlayer) {
                    target.GetComponent<MeshRenderer>().materials[0].color = color;
                } else if (isForReciever && reciever == m_singleton.gameObject && !isServer) {
                    target.GetComponent<MeshRenderer>().materials[0].color = color;
                } else if (isForRecieverWithServer && reciever == m_singleton.gameObject) {
                    target.GetComponent<MeshRenderer>().materials[0].color = color;
                } else if (isForClients && !target.GetComponent<NetworkIdentity>().isLocalPlayer && !isServer && reciever != m_singleton.gameObject) {
                    target.GetComponent<MeshRenderer>().materials[0].color = color;
                } else if (isForClientsWithServer && !target.GetComponent<NetworkIdentity>().isLocalPlayer && reciever != m_singleton.gameObject) {
                    target.GetComponent<MeshRenderer>().materials[0].color = color;
                }
            } else { //let's cancel our message with conditions
                // Each check below cancels, and the colour is set only if all pass. Here the
                // server cancels unless one of the flags that include it is set.
                if (!isForRecieverWithServer && !isForClientsWithServer && !isForServer && isServer)
                    return;
                // The target's owner cancels unless isForSelf is set.
                if (!isForSelf && target.GetComponent<NetworkIdentity>().isLocalPlayer)
                    return;
                // The receiver cancels when no receiver flag, isForClientsWithServer or
                // isForServer is set.
                if (!isForClientsWithServer && !isForRecieverWithServer && !isForReciever && reciever == m_singleton.gameObject && !isForServer)
                    return;
                if (!isForClientsWithServer && !isForRecieverWithServer && reciever == m_singleton.gameObject && !isForServer && isServer)
                    return;
                // On the server, when it is not the receiver and the target is not its local player,
                // this cancels unless isForServer or isForClientsWithServer is set; plain clients are
                // left to the next rule.
                if (!isForClientsWithServer && !isForServer && !target.GetComponent<NetworkIdentity>().isLocalPlayer && reciever != m_singleton.gameObject && isServer)
                    return;
                // A plain client that is neither receiver nor target owner cancels unless one of
                // the client flags is set.
                if (!isForClientsWithServer && !isForClients && !target.GetComponent<NetworkIdentity>().isLocalPlayer && !isServer && reciever != m_singleton.gameObject)
                    return;
                target.GetComponent<MeshRenderer>().materials[0].color = color;
            }
        }
        #endregion
    }
}
