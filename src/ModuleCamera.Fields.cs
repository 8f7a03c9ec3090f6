/*
 * Adds two public GameObject fields, m_cameraSlot and m_actorSlot, to ModuleCamera.
 */
using UnityEngine;

public partial class ModuleCamera : MonoBehaviour
{
    public GameObject m_cameraSlot;
    public GameObject m_actorSlot;
}
