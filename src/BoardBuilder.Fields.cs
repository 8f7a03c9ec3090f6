using System.Collections.Generic;
using UnityEngine;

public partial class BoardBuilder : MonoBehaviour
{
    // The columns of each side's table, built by Init.
    public List<GameObject> m_leftListColumn;
    public List<GameObject> m_rightListColumn;
    // The two tables' areas, and the prefabs of a record, a column, a text and an image cell.
    public GameObject m_leftArea;
    public GameObject m_rightArea;
    public GameObject m_record;
    public GameObject m_column;
    public GameObject m_text;
    public GameObject m_image;
}
