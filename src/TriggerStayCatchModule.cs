/*
 * Remembers each object staying inside this trigger until m_setTimeToWait seconds after it was
 * last seen. A newly seen object gets a Catch entry and its own RemoveCatch coroutine, which
 * counts down in m_timerIntervals steps. Later stay ticks ask that coroutine to reset the timer,
 * and with m_isLeaveClear an exit asks it to drop the entry at once. Conditions can be overridden
 * to make both trigger callbacks ignore contacts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider))] public class TriggerStayCatchModule : MonoBehaviour {
    [HideInInspector]
    public class Catch {
        public Catch(GameObject _go, float _time) {
            go = _go;
            time = _time;
            isMustRemoveImmediatly = false;
            isTimerSetBack = false;
        }

        public GameObject go { get; set; }

        public float time { get; set; }

        public bool isMustRemoveImmediatly { get; set; }

        public bool isTimerSetBack { get; set; }

        public bool FindCatched(GameObject catched) {
            if (catched == go)
                return true;
            return false;
        }
    }

    [Header("How long we must remember our catch")]
    public float m_setTimeToWait;
    [Header("How frequent coroutines will check time elapse")]
    public float m_timerIntervals;
    [Header("Remove object from visible after it leaves?")]
    public bool m_isLeaveClear;
    [Header("Maximum count of diferent catched objects")]
    public int m_countOfCatches;

    public List<Catch> m_catchList;

    void Start() {
        m_catchList = new List<Catch>();
    }

    #region OnTriggerStay
    /***** CheckEachLoop function *****
     * you can add different bool conditions for area catching
     */
    void OnTriggerStay(Collider other) {
        if (object.ReferenceEquals(other.gameObject, gameObject))
            return;
        if (Conditions()) {
            // True means the object is not in the list yet.
            bool isFindCatched = true; //is we found catched object in list
            // No break, so every entry for the object gets its timer reset.
            foreach (var catched in m_catchList) {
                if (catched.FindCatched(other.gameObject)) {
                    isFindCatched = false;
                    catched.isTimerSetBack = true;
                }
            }
            if (isFindCatched) {
                m_catchList.Add(new Catch(other.gameObject, m_setTimeToWait));
                StartCoroutine(RemoveCatch(m_catchList[m_catchList.Count - 1]));
            }
        }
    }
    #endregion

    #region OnTriggerExit
    /***** CheckOnTriggerExit function *****
     * Works only if area leave clearing is on: marks the leaving
     * object to be removed from the list immediately
    */
    void OnTriggerExit(Collider other) {
        if (m_isLeaveClear && 
            !object.ReferenceEquals(gameObject, 
            other.gameObject) && Conditions())
            foreach (var catched in m_catchList.ToArray()) {
                if (catched.FindCatched(other.gameObject)) {
                    catched.isMustRemoveImmediatly = true;
                }
            }
    }
    #endregion

    void Update() {

    }
    
    IEnumerator RemoveCatch(Catch processedCatch) {
        bool isService = true;
        bool isRemoveCalled = false;
        while (isService) {
            // Checked once per pass, so a marked entry leaves at the next pass, up to one interval
            // after the exit.
            if (processedCatch.isMustRemoveImmediatly) {
                isRemoveCalled = true;
            }
            else {
                if (processedCatch.isTimerSetBack) {
                    processedCatch.time = m_setTimeToWait;
                    processedCatch.isTimerSetBack = false;
                }
                // With 2 s to wait in 0.5 s steps, the time goes 2, 1.5, 1, 0.5, 0 over four
                // waits, and the pass that finds 0 removes the entry about 2 s after the last
                // reset. With a step of 0 the time never falls, and only the exit flag ends the
                // loop.
                if (processedCatch.time > 0) {
                    processedCatch.time -= m_timerIntervals;
                    yield return new WaitForSeconds(m_timerIntervals);
                } else {
                    isRemoveCalled = true;
                }
            }
            if (isRemoveCalled) {
                isService = false;
                m_catchList.Remove(processedCatch);
            }
        }
    }

    public virtual bool Conditions() {
        return true;
    }
}
