/*
 * Each physics step, optionally spins the transform about m_axisRotate at m_degreePerSecond and
 * moves it by m_axisTranslateValue per second, in world axes or in its own axes.
 */
using UnityEngine;

public class AutomoveModule : MonoBehaviour
{
    [Header("Rotation")]
    public bool m_isRotate = false;
    public float m_degreePerSecond;
    public Vector3 m_axisRotate;
    [Header("Translation")]
    public bool m_isTranslate = false;
    [Header("Local = true; Global = false")]
    public bool m_isLocal = false;
    public Vector3 m_axisTranslateValue;

    private void FixedUpdate()
    {
        if (m_isRotate)
        {
            transform.Rotate(m_axisRotate.normalized, Time.deltaTime * m_degreePerSecond);

        }
        if (m_isTranslate)
        {
            if (m_isLocal)
            {
                // In local mode x follows forward, y follows up and z follows right, which differs
                // from the usual x-is-right mapping.
                transform.position += (transform.forward * m_axisTranslateValue.x + transform.up * m_axisTranslateValue.y + transform.right * m_axisTranslateValue.z) * Time.deltaTime;
            }
            else
            {
                transform.position += m_axisTranslateValue * Time.deltaTime;
            }
        }
    }
}
