/*
 * Wraps one SSFindFood step: it logs the step's name on each call and returns 0 when that step
 * returns 0, otherwise 1.
 */
using UnityEngine;

public class MSFood : SequenceBase {
	public SSFindFood m_findFood;
	public MSFood()
	{
		m_name = "Food capacity is low";
		m_influence = 0;
		m_findFood = new SSFindFood ();
	}

	public MSFood(int _influence)
	{
		m_name = "Food capacity is low";
		m_influence = _influence;
		m_findFood = new SSFindFood ();
    }

	public override int Action()
	{
		Debug.Log ("Execute: " + m_findFood.m_name);
		if (m_findFood.Action () == 0)
		{
			return 0;
		}

		return 1;
	}
}
