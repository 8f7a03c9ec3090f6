/*
 * Picks one behaviour on this object and runs it every physics step. Awake collects the object's
 * own script components. Each FixedUpdate runs the chosen script's f_Action and starts a refresh
 * cycle. At most about once per second, that cycle opens a window (isListAccessable), scores every
 * BaseInfluenceScript and makes the highest scorer the chosen script. The flags are public so
 * behaviours such as MoveToFood can wait for that window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Brain : MonoBehaviour {
    private int maxInfluence;

    public Component choosenScript;
    public List<Component> scripts;

    [HideInInspector]
    public bool isListAccessable;
    [HideInInspector]
    public bool isListRefresh;

    public bool m_isBrainLocked;

    

    private void Awake()
	{
        choosenScript = null;
        m_isBrainLocked = false;
        isListRefresh = false;
        isListAccessable = false;
        scripts = f_GetScripts();
    }

    private void FixedUpdate()
    {
        StartCoroutine(f_Action());
        StartCoroutine(f_TargetsRefresher());
    }

    public List<Component> f_GetScripts()
    {
        List<Component> result = new List<Component>();
        Component[] scriptsList = GetComponents<Component>();
        foreach (Component script in scriptsList)
        {
            // Component.ToString yields "name (Full.Type.Name)", so built-in engine components are
            // dropped and scripts outside the UnityEngine namespace are kept.
            if (script.ToString().Contains("UnityEngine") == false)
            {
                result.Add(script);
            }
           
        }

        return result;
    }

    IEnumerator f_Action()
    {
        if(choosenScript != null)
        {
            (choosenScript as BaseInfluenceScript).f_Action();
        }
        yield return new WaitForSeconds(0.0f);
    }

    IEnumerator f_ChangeActive()
    {
        if (m_isBrainLocked == false)
        {
            Component _selectedScript = new Component();
            maxInfluence = 0;
            int current_influence = -1;
            foreach (Component script in scripts)
            {
                BaseInfluenceScript scriptChild = script as BaseInfluenceScript;
                if (scriptChild != null)
                {
                    current_influence = scriptChild.f_GetInfluence();
                    // The comparison is strictly greater and maxInfluence starts at 0, so a score
                    // of 0 or less is never picked and on a tie the earlier script wins; Walking
                    // at 15 and MoveToFood at 20 gives MoveToFood.
                    if (current_influence > maxInfluence)
                    {
                        maxInfluence = current_influence;
                        _selectedScript = script;
                    }
                }
            }
            choosenScript = _selectedScript;
            yield return new WaitForSeconds(0.0f);
        }
        
    }

    IEnumerator f_TargetsRefresher()
    {
        // The guard flag keeps one cycle alive at a time, even though FixedUpdate starts a new one
        // every step.
        if (isListRefresh == false)
        {
            isListRefresh = true;
            yield return new WaitForSeconds(Time.deltaTime);
            isListAccessable = true;
            StartCoroutine(f_ChangeActive());
            yield return new WaitForSeconds(1.0f);
            isListAccessable = false;
            isListRefresh = false;
        }
    }
}
