/*
 * Menu actions for the network manager: hosting and joining both use port 7777, joining takes the
 * server address typed into a named input field, and each scene load shows the menu canvas with a
 * free cursor only in build index 0.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class CustomNetworkManager : NetworkManager {
    public void StartupHost() {
        SetPort();
        if (NetworkManager.singleton.isActiveAndEnabled) {
            NetworkManager.singleton.StopHost();
        }
        NetworkManager.singleton.StartHost();
    }

    private void OnEnable() {
        // Paired with the removal in OnDisable so the handler does not stay subscribed.
        SceneManager.sceneLoaded += OnLevelWasLoadedDelegate;
    }

    private void OnDisable() {
        SceneManager.sceneLoaded -= OnLevelWasLoadedDelegate;
    }

    public void JoinGame() {
        SetIPAddress();
        SetPort();

        NetworkManager.singleton.StartClient();
    }

    void SetIPAddress() {
        // Reads the displayed Text child of the object named InputFieldIPAddress, looked up by
        // name on each call.
        string ipAddress = GameObject.Find("InputFieldIPAddress").transform.Find("Text").GetComponent<Text>().text;
        NetworkManager.singleton.networkAddress = ipAddress;
    }

    void SetPort() {
        NetworkManager.singleton.networkPort = 7777;
    }

    private void OnLevelWasLoadedDelegate(Scene scene, LoadSceneMode mode) {
        if (scene.buildIndex == 0) {
            m_Canvas.SetActive(true);
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;
        } else {
            m_Canvas.SetActive(false);
        }
    }

    public void ExitGame() {
        Application.Quit();
    }
}
