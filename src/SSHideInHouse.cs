/*
 * A stepped sub-sequence whose progress is kept in m_step between calls; Action returns 0 while a
 * step succeeds and 1 otherwise.
 */
using UnityEngine;

public class SSHideInHouse : SequenceBase {
	public SSHideInHouse()
	{
		m_name = "Find house to hide";
		m_step = 0;
		m_influence = 0;
	}

	public override int Action()
	{
		int result = 0;
		switch (m_step) {
        case 0:
                // Cases 0 and 1 succeed and advance m_step, so successive calls return 0, 0 and
                // then 1 from step 2 onward. From step 2, result 3 leaves the step unchanged, and
                // the second call also logs.
                result = 0;
                if (result == 0)
                {
                    ++m_step;
                }
                else if (result == 3)
                {
                    Debug.Log("Trying to safe myself");
                }

                break;
        case 1:
                result = 0;
                Debug.Log("I found a place to escape");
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
