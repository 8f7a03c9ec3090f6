/*
 * Wraps one SSHideInHouse step: it logs the step's name on each call and returns 0 when that step
 * returns 0, otherwise 1, so its first two calls return 0.
 */
using UnityEngine;

public class MSProtection : SequenceBase {
	public SSHideInHouse m_hideInHouse;
	public MSProtection()
	{
		m_name = "Protection level is low";
		m_influence = 0;
		m_hideInHouse = new SSHideInHouse ();
	}

	public MSProtection(int _influence)
	{
		m_name = "Protection level is low";
		m_influence = _influence;
		m_hideInHouse = new SSHideInHouse ();
	}

	public override int Action()
	{
		Debug.Log ("Execute: " + m_hideInHouse.m_name);
		if (m_hideInHouse.Action () == 0)
		{
			return 0;
		}

		return 1;
	}
}
