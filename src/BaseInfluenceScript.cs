/*
 * Abstract contract the brain polls to score and run behaviours.
 */
using UnityEngine;

public abstract class BaseInfluenceScript : MonoBehaviour {
    public abstract int f_GetInfluence();
	public abstract void f_Action ();
}
