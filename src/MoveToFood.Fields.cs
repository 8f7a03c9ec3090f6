/*
 * Adds a public GameObject field, currentTarget, to MoveToFood, a BaseInfluenceScript.
 */
using UnityEngine;

public partial class MoveToFood : BaseInfluenceScript {
    public GameObject currentTarget;
}
