using UnityEngine;

/// <summary>
/// Has no members; it only works as a component type.
/// </summary>
public class SystemUnits : MonoBehaviour {
}
