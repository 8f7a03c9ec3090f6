/*
 * Tracks characters inside this trigger and finds the nearest one to this object. Enter and exit
 * events keep m_onEnterExit in step when isOnEnterExit is set. The two finders walk that list,
 * skip null entries and keep the closest match, one for any character and one for characters
 * outside a given alliance.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class TriggerHandler : MonoBehaviour {

    [Header("Specify which ones you want to collect")]
    public bool isOnEnterExit;
    // Use this for initialization
    void Start () {
        m_onEnterExit = new List<GameObject>();
    }



    private void OnTriggerEnter(Collider other)
    {
        // Unity objects convert to bool, so != false means the collider carries CharacterStats;
        // each enter adds one entry and each exit removes one.
        if ((isOnEnterExit == true) && (other.GetComponent<CharacterStats>() != false))
        {
            m_onEnterExit.Add(other.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if ((isOnEnterExit == true) && (other.GetComponent<CharacterStats>() != false))
        {
            m_onEnterExit.Remove(other.gameObject);
        }
    }

    public GameObject FindClosestAnyCharacterEnterExit()
    {
        GameObject result = null;
        // Iterates a copy of the list, so changes to the list during the loop do not affect it.
        foreach (GameObject current in m_onEnterExit.ToArray())
        {
            // A character destroyed inside the trigger can stay listed until an exit; its entry is skipped.
            if (current == null)
                continue;
            // The first live entry seeds the result; a later one replaces it only if strictly
            // closer, so on a tie the earlier entry is kept.
            if (result == null)
                result = current;
            //else if true find closest
            else if ((result.transform.position - transform.position).magnitude > 
                (current.transform.position - transform.position).magnitude)
                result = current;

        }
        return result;
    }

    public GameObject FindClosestEnemyCharacterEnterExit(int alliance)
    {
        GameObject result = null;

        for (int i = 0; i < m_onEnterExit.ToArray().Length; i++)
        {
            if (m_onEnterExit[i] != null)
            {
                // Entries are added only when CharacterStats is present; members of the given
                // alliance are skipped, and null is returned if every listed character is an ally.
                bool isSameAlliance = m_onEnterExit[i].GetComponent<CharacterStats>().m_alliance == alliance;

                if (result == null && (isSameAlliance == false))
                    result = m_onEnterExit[i];
                //else if true find closest
                else if (isSameAlliance == false)
                {
                    if ((result.transform.position - transform.position).magnitude >
                (m_onEnterExit[i].transform.position - transform.position).magnitude)
                        result = m_onEnterExit[i];
                }
            }
        }
        return result;
    }
}
