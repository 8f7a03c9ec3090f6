using System.Collections.Generic;
using UnityEngine;

public partial class TriggerHandler : MonoBehaviour {
    // The characters inside the trigger, kept when isOnEnterExit is set.
    public List<GameObject> m_onEnterExit;
}
