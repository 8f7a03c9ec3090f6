/*
 * Each physics step sets z to y divided by ten, e.g. y 20 gives z 2.
 */
using UnityEngine;

public class ZBuffer : MonoBehaviour
{
    private Vector3 m_temp;

    private void FixedUpdate()
    {
        m_temp = transform.position;
        m_temp.z = m_temp.y / 10f;
        transform.position = m_temp;
    }
}
