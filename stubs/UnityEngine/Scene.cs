// Stand-in for Unity's scene management (UnityEngine.SceneManagement), UnityAction (UnityEngine.Events) and NavMeshAgent (UnityEngine.AI): state only.

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    public struct Scene
    {
        private readonly int m_buildIndex;

        internal Scene(int buildIndex)
        {
            m_buildIndex = buildIndex;
        }

        public int buildIndex
        {
            get { return m_buildIndex; }
        }
    }

    /// <summary>
    /// Knows which build index is active and tells sceneLoaded listeners when another is loaded.
    /// Loading destroys and builds nothing: the host builds every scene's objects itself.
    /// </summary>
    public static class SceneManager
    {
        private static Scene s_activeScene = new Scene(0);

        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Makes the scene active and raises sceneLoaded(scene, Single) at once (Unity does it on
        /// the next frame).
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            s_activeScene = new Scene(sceneBuildIndex);
            sceneLoaded?.Invoke(s_activeScene, LoadSceneMode.Single);
        }

        /// <summary>No listeners, scene 0 active (for Host.Reset).</summary>
        internal static void Reset()
        {
            sceneLoaded = null;
            s_activeScene = new Scene(0);
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Keeps destination, stop state and velocity; finds no paths and moves nothing.</summary>
    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_destination;
        private bool m_isStopped;
        private Vector3 m_velocity;
        private bool m_isOnNavMesh = true;

        public bool SetDestination(Vector3 target)
        {
            m_destination = target;
            return true;
        }

        public bool isStopped
        {
            get { return m_isStopped; }
            set { m_isStopped = value; }
        }

        public Vector3 velocity
        {
            get { return m_velocity; }
            set { m_velocity = value; }
        }

        /// <summary>Settable by the host; true by default.</summary>
        public bool isOnNavMesh
        {
            get { return m_isOnNavMesh; }
            set { m_isOnNavMesh = value; }
        }
    }
}
