/*
 * Lets the host spawn and remove bots at runtime. Holding Left Alt frees the cursor, pauses player
 * input and shows the buttons; releasing it locks the cursor and restores input. Spawn buttons
 * create a white or red bot near a start position, spawn it on the network and record it in the
 * matching SystemUnits list. Remove buttons take the oldest bot of that colour out of the score
 * system and the list, then unspawn and destroy it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class ManualBotsSpawner : NetworkBehaviour {
    private void Start() {
        m_canvasCommands.SetActive(true);
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.LeftAlt)) {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            PlayerControl.m_isActivePlayerInput = false;
            m_buttons.SetActive(true);
            m_textForHost.SetActive(false);
        } else if (Input.GetKeyUp(KeyCode.LeftAlt)) {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
            PlayerControl.m_isActivePlayerInput = true;
            m_buttons.SetActive(false);
        }
    }

    public void SpawnWhiteBot() {
        // Each bot lands up to 3 units off the start position on X and Z, at the same height.
        GameObject go = Instantiate(this.m_botPrefab,
            NetworkManager.singleton.GetStartPosition().position +
            new Vector3(UnityEngine.Random.Range(-3.0f, 3.0f), 0.0f,
                UnityEngine.Random.Range(-3.0f, 3.0f)), Quaternion.identity);
        NetworkServer.Spawn(go);
        // The shared list is created on first use.
        if (SystemUnits.m_whiteSkeletons == null)
            SystemUnits.m_whiteSkeletons = new List<GameObject>();
        SystemUnits.m_whiteSkeletons.Add(go);
    }

    public void SpawnRedBot() {
        GameObject go = Instantiate(this.m_botRedPrefab,
            NetworkManager.singleton.GetStartPosition().position +
            new Vector3(UnityEngine.Random.Range(-3.0f, 3.0f), 0.0f,
                UnityEngine.Random.Range(-3.0f, 3.0f)), Quaternion.identity);
        NetworkServer.Spawn(go);
        if (SystemUnits.m_redSkeletons == null)
            SystemUnits.m_redSkeletons = new List<GameObject>();
        SystemUnits.m_redSkeletons.Add(go);
    }

    public void RemoveWhiteBot() {
        if (SystemUnits.m_whiteSkeletons != null && SystemUnits.m_whiteSkeletons?.Count > 0) {
            // Index 0 is the earliest spawned bot still listed; it is kept in a local so it can
            // still be unspawned and destroyed after leaving the list.
            GameObject botForRemove = SystemUnits.m_whiteSkeletons[0];
            if (ScoreSystem.m_singleton != null)
                ScoreSystem.m_singleton.Delete(SystemUnits.m_whiteSkeletons[0]);
            SystemUnits.m_whiteSkeletons.RemoveAt(0);
            NetworkServer.UnSpawn(botForRemove);
            Destroy(botForRemove);
        }
    }

    public void RemoveRedBot() {
        if (SystemUnits.m_redSkeletons != null && SystemUnits.m_redSkeletons?.Count > 0) {
            GameObject botForRemove = SystemUnits.m_redSkeletons[0];
            if (ScoreSystem.m_singleton != null)
                ScoreSystem.m_singleton.Delete(SystemUnits.m_redSkeletons[0]);
            SystemUnits.m_redSkeletons.RemoveAt(0);
            NetworkServer.UnSpawn(botForRemove);
            Destroy(botForRemove);
        }
    }
}
