/*
 * Declares a public colour field, m_preferedColor, on the partial CanvasController component.
 */
using UnityEngine;

public partial class CanvasController : MonoBehaviour
{
    public Color m_preferedColor;
}
