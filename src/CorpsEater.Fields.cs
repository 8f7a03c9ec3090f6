/*
 * Adds a public GameObject field, currentTarget, to the partial CorpsEater component.
 */
using UnityEngine;

public partial class CorpsEater : MonoBehaviour
{
    public GameObject currentTarget;
}
