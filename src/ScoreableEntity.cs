using UnityEngine;

/// <summary>
/// Sits on each player and bot: registers its unit with the score system and fills its board.
/// </summary>
public class ScoreableEntity : MonoBehaviour
{
    void Start()
    {
        if (ScoreSystem.m_singleton != null)
        {
            ScoreSystem.m_singleton.Register(gameObject);
        }
    }

    /// <summary>
    /// Clears the board of the PlayerUI under this unit, keeping its headers, and adds a row for
    /// each registered unit that still exists.
    /// </summary>
    public void AskToGetDataFromScoreSystem()
    {
        PlayerUI ui = GetComponentInChildren<PlayerUI>();
        ui.bb.Clear();
        if (ScoreSystem.m_singleton == null)
        {
            return;
        }
        foreach (GameObject unit in ScoreSystem.m_singleton.m_units)
        {
            if (unit != null)
            {
                ui.ProcessData(unit);
            }
        }
    }
}
