/*
 * A networked component that stores itself in a static field and appends strings to the UI Text on
 * it or its children. Its serialization overrides send no state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class GlobalDebug : NetworkBehaviour
{
    public static GlobalDebug m_singleton;

    void Start()
    {
        m_singleton = GetComponent<GlobalDebug>();
        m_text = GetComponentInChildren<Text>();
    }

    private Text m_text;

    public void Text(string text)
    {
        // Appends with no separator or newline. Start must have run first, or m_text is still
        // null.
        m_text.text += text;
    }

    #region INitialization of UNET hack (should not be changed)
    private void UNetVersion() { }
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
         // Reports that no state was written.
         return false;
    }
    public override void OnDeserialize(NetworkReader reader, bool initialState) { }
    #endregion
}
