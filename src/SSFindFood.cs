/*
 * A stepped sub-sequence whose position is kept in m_step between calls.
 */
using UnityEngine;

public class SSFindFood : SequenceBase {
	public SSFindFood()
	{
		m_name = "Find some food";
		m_step = 0;
		m_influence = 0;
	}

	public override int Action()
	{
		int result = 0;
		switch (m_step)
		{
            
		case 0:
                // Every case sets result to 3, so m_step keeps its value and Action returns 1 on
                // each call; only case 0 logs.
                result = 3;
				if (result == 0)
				{
					++m_step;
				}
				else if (result == 3)
				{
					Debug.Log ("Something went wrong");
				}
				
				break;
		case 1:
                result = 3;
				if (result == 0)
				{
					++m_step;
				}
				break;
		case 2:
                result = 3;
				if (result == 0)
				{
					++m_step;
				}
				break;
		case 3:
                result = 3;
				if (result == 0)
				{
					++m_step;
				}
				break;
		}

		if (result != 0)
		{
			return 1;
		}
		return 0;
	}
}
