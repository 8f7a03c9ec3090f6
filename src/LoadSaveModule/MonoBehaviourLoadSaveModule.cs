/*
 * Exposes the static save and load tests as instance methods on a component. Calling Load after
 * Save logs "5 10".
 */
using UnityEngine;

namespace LoadSaveModule
{
    public class MonoBehaviourLoadSaveModule : MonoBehaviour
    {
        public void Save()
        {
            LoadSaveModule.SaveTest();
        }

        public void Load()
        {
            LoadSaveModule.LoadTest();
        }
    }
}
