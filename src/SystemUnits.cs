using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists of the units in play: spawned white and red bots, and players; each is null until its
/// first unit is added.
/// </summary>
public class SystemUnits : MonoBehaviour {
    public static List<GameObject> m_whiteSkeletons;
    public static List<GameObject> m_redSkeletons;
    public static List<GameObject> m_playerSkeletons;
}
