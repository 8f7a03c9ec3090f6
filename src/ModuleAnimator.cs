/*
 * Keeps animator bools and a shield object in step across the network. A local call sends a
 * Command, the server applies the change to its own copy, and then a ClientRpc applies it on every
 * client. TryToActivateMS toggles the shield flag in CharacterStats behind a cooldown, and
 * AutoAnimateMS shows or hides the MS object to match that flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class ModuleAnimator : NetworkBehaviour
{
    [Header("Please fill all animators")]
    public Animator m_skeleton;
    public Animator m_weapon;
    /// <summary>
    /// Looked up in Start, which only logs when it is absent. AutoAnimateMS and TryToActivateMS
    /// read it directly, so CharacterStats must sit on the same object.
    /// </summary>
    CharacterStats m_characterStats;

    // Use this for initialization
    void Start ()
    {
        m_characterStats = GetComponent<CharacterStats>();

        if (!m_characterStats)
        {
            Debug.Log("Can't find CharacterStats");
        }
    }

    public void InvokeSetRunningSkeletonAnimation(bool state)
    {
        // Without an active server or client there is no connection to carry the Command, so the
        // call does nothing and no animation changes.
        if (NetworkServer.active || NetworkClient.active)
        {
            CmdSetRunningSkeletonAnimation(state);
        }
    }

    [Command] // command is invoked by client and processed by server
    public void CmdSetRunningSkeletonAnimation(bool state)
    {
        if (m_skeleton)
        {
            m_skeleton.SetBool("isRunning", state);
        }
        else
        {
            Debug.Log("m_skeleton animator not found!");
        }

        RpcSetRunningSkeletonAnimation(state);
    }
    
    [ClientRpc] // rpc is invoked by server and processed by clients (own client and remote client)
    void RpcSetRunningSkeletonAnimation(bool state)
    {
        if (m_skeleton)
        {
            m_skeleton.SetBool("isRunning", state);
        }
    }
    
    [Command]
    public void CmdSetAttackSkeletonAnimation(bool state)
    {
        if(m_weapon)
        {
            m_weapon.SetBool("isAttack", state);
        }

        if (m_skeleton)
        {
            m_skeleton.SetBool("isAttack", state);
        }

        RpcSetAttackSkeletonAnimation(state);
    }

    [ClientRpc]
    void RpcSetAttackSkeletonAnimation(bool state)
    {
        if (m_weapon)
        {
            m_weapon.SetBool("isAttack", state);
        }

        if (m_skeleton)
        {
            m_skeleton.SetBool("isAttack", state);
        }
    }
    
    public void AutoAnimateMS()
    {
        // While the flag is set, each call shows MS and sends the Command again. When the flag is
        // clear, MS is hidden and synced only if it was still showing.
        if (m_characterStats.m_isMagicShieldActive)
        {
            MS.SetActive(true);
            CmdSetStateMS(true);
        }
        else if (!m_characterStats.m_isMagicShieldActive && MS.activeSelf)
        {
            MS.SetActive(false);
            CmdSetStateMS(false);
        }
    }

    public void TryToActivateMS()
    {
        if (m_characterStats.isCanEnableMS)
        {
            // Clearing the flag before starting the coroutine blocks repeat toggles until
            // m_ShieldOnOffDelay seconds pass and the coroutine sets it back to true.
            m_characterStats.isCanEnableMS = false;
            StartCoroutine(SetBoolToCustomCoroutine((x) => { m_characterStats.isCanEnableMS = x; }, m_characterStats.m_ShieldOnOffDelay, true));

            // The new state is set locally first, so this client sees it at once, and the Command
            // then carries it to the server and from there to every client.
            m_characterStats.m_isMagicShieldActive = !m_characterStats.m_isMagicShieldActive;
            CmdUpdateCharacterStatsBoolMS(m_characterStats.m_isMagicShieldActive);
        }
    }

    [Command]
    void CmdSetStateMS(bool state)
    {
        MS.SetActive(state);
        RpcSetStateMS(state);
    }

    [ClientRpc]
    void RpcSetStateMS(bool state)
    {
        MS.SetActive(state);
    }

    [Command]
    void CmdUpdateCharacterStatsBoolMS(bool state)
    {
        m_characterStats.m_isMagicShieldActive = state;
        RpcUpdateCharacterStatsBoolMS(state);
    }

    [ClientRpc]
    void RpcUpdateCharacterStatsBoolMS(bool state)
    {
        m_characterStats.m_isMagicShieldActive = state;
    }
    
    IEnumerator SetBoolToCustomCoroutine(System.Action<bool> action, float delay, bool custom)
    {
        yield return new WaitForSeconds(delay);

        action(custom);
    }
}
