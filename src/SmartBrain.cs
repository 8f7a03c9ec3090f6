using System.Collections.Generic;
using UnityEngine;

public class SmartBrain : MonoBehaviour {
    /*
        Type of sequences:
        0. Interrupt - immidiate action it is a little bit like control seatment in programming we control parameters of our entity through the work
        and if one of the parameter is breaking its allowed range we just ignoring all other sequences and going to this sequence
        example: our food supply is really low we forget about all things in this moment
        and go to seek for food

        1. Sequence - simple list of actions that entity have to execute in this order
        all sequences are executing in order from its priority Metric about influence
    */
    public List<SequenceBase> m_interrupts;
    public List<SequenceBase> m_sequences;

	// Use this for initialization
	void Start () {
        m_interrupts = new List<SequenceBase>();
        m_sequences = new List<SequenceBase>();
        // Its fstion only for test and example
        // This sequence will be added when food level will be too low
        m_sequences.Add(new MSFood(3));
        // Here is same logic
        m_sequences.Add(new MSProtection(5));


        // Sorted once here; entries added later keep their insertion order.
        f_influenceSort(m_interrupts);
        f_influenceSort(m_sequences);
	}

    void f_influenceSort(List<SequenceBase> _sequence)
    {
        if (_sequence.Count != 0)
        {
            // The parameters are swapped, giving descending influence: MSProtection(5) runs before
            // MSFood(3). The subtraction can overflow for extreme influences, and equal influences
            // may reorder.
            _sequence.Sort(delegate (SequenceBase b, SequenceBase a)
            {
                return a.m_influence - b.m_influence;
            });

            foreach (SequenceBase sequence in _sequence)
            {
                Debug.Log(sequence);
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        //If our sequence or interrupt ended (0) we need to check remainig
		if(f_callSequence(m_interrupts) == 0)
        {
            // Sequences run only when the interrupts return 0; a null or empty interrupt list
            // counts as 0.
            f_callSequence(m_sequences);
        }
	}

    public int f_callSequence(List<SequenceBase> _sequence)
    {
        if (_sequence is null)
            return 0;

        if (_sequence.Count == 0)
            return 0;

        // The pass stops at the first 0, so later, lower-priority sequences are skipped that
        // frame; 1 means every sequence returned nonzero.
        foreach (SequenceBase currentSequence in _sequence)
        {
            //If any of this sequences is returning 0, may be it is done - return 0
            if (currentSequence.Action() == 0)
            {
                Debug.Log("Sequence: " + currentSequence.m_name + " is resulting 0.");
                return 0;
            }
        }
        
        return 1;
    }
}
