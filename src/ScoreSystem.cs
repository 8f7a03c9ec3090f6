using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene object keeping the units whose scores the scoreboard shows.
/// </summary>
public class ScoreSystem : MonoBehaviour
{
    public static ScoreSystem m_singleton;
    public List<GameObject> m_units = new List<GameObject>();

    void Start()
    {
        m_singleton = this;
    }

    public void Register(GameObject unit)
    {
        if (!m_units.Contains(unit))
        {
            m_units.Add(unit);
        }
    }

    public void Delete(GameObject unit)
    {
        m_units.Remove(unit);
    }
}
