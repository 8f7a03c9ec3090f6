/*
 * Adds a public list of GameObjects, m_listSlots, to the ItemSlots component.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ItemSlots : MonoBehaviour
{
    public List<GameObject> m_listSlots;
}
