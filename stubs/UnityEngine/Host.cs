// Stand-in for Unity's player loop (UnityEngine): the host (example or tests) builds a scene's
// objects, marks its prefabs, and drives frames with Step; messages are found by name by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static bool s_inFrame;
        internal static int s_frame;
        static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        public static bool quitRequested { get; internal set; }

        public static int frameCount
        {
            get { return s_frame; }
        }

        /// <summary>
        /// Takes a hierarchy out of the scene, as a prefab asset: it gets no messages and Find skips it.
        /// </summary>
        public static GameObject MakePrefab(GameObject root)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.m_inScene = false;
                s_objects.Remove(t.gameObject);
            }
            return root;
        }

        /// <summary>
        /// Runs frames: Awake/OnEnable of new objects, Start, FixedUpdate, physics, Update,
        /// coroutines, due destroys, then the input of the frame is spent.
        /// </summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !quitRequested; i++)
            {
                s_inFrame = true;
                try
                {
                    foreach (GameObject go in s_objects.ToArray())
                    {
                        if (!go.m_destroyed && go.activeInHierarchy)
                            foreach (Component c in go.m_components.ToArray())
                                if (!c.m_awoken)
                                    Awaken(c);
                    }
                    foreach (MonoBehaviour b in Behaviours())
                    {
                        if (!b.m_started && b.m_awoken && b.isActiveAndEnabled)
                        {
                            b.m_started = true;
                            Invoke(b, "Start", null);
                        }
                    }
                    // Exactly one FixedUpdate pass and one physics step run per frame here, unlike
                    // Unity, which runs as many fixed steps as elapsed time needs, zero or
                    // several.
                    foreach (MonoBehaviour b in Behaviours())
                        if (b.m_started && b.isActiveAndEnabled)
                            Invoke(b, "FixedUpdate", null);
                    Physics.Simulate(Time.fixedDeltaTime);
                    // No LateUpdate is sent in this stub, unlike Unity, which calls it after
                    // Update each frame.
                    foreach (MonoBehaviour b in Behaviours())
                        if (b.m_started && b.isActiveAndEnabled)
                            Invoke(b, "Update", null);
                    foreach (MonoBehaviour b in Behaviours())
                    {
                        foreach (Coroutine co in b.m_coroutines.ToArray())
                        {
                            if (!co.m_done && co.IsReady && b.gameObject.activeInHierarchy && !b.m_destroyed)
                                co.Advance();
                        }
                        b.m_coroutines.RemoveAll(co => co.m_done);
                    }
                    foreach (KeyValuePair<Object, float> due in s_destroys.ToArray())
                    {
                        if (Time.time + 0.0001f >= due.Value)
                        {
                            s_destroys.Remove(due);
                            DestroyNow(due.Key);
                        }
                    }
                }
                finally
                {
                    s_inFrame = false;
                    Input.EndFrame();
                    s_frame++;
                }
            }
        }

        /// <summary>
        /// Forgets every object and puts the stand-in's statics back to their start, for a new scene.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                    c.m_destroyed = true;
            }
            s_objects.Clear();
            s_destroys.Clear();
            s_frame = 0;
            quitRequested = false;
            Input.Reset();
            Physics.Reset();
            SceneManager.Reset();
            NetworkManager.ResetStatics();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        internal static IEnumerable<T> FindActive<T>() where T : Component
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy)
                    continue;
                foreach (T c in go.GetComponents<T>())
                    yield return c;
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return FindActive<MonoBehaviour>().ToArray().Where(b => !b.m_destroyed);
        }

        internal static void Awaken(Component c)
        {
            c.m_awoken = true;
            if (c is MonoBehaviour b)
            {
                Invoke(b, "Awake", null);
                if (b.isActiveAndEnabled)
                    Invoke(b, "OnEnable", null);
            }
        }

        /// <summary>
        /// Applies a change of active state or parent, then sends OnEnable/OnDisable (and Awake to
        /// objects first active now) to whatever changed its activeInHierarchy.
        /// </summary>
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            GameObject[] tree = root.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
            bool[] before = tree.Select(go => go.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < tree.Length; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now == before[i] || !tree[i].m_inScene)
                    continue;
                foreach (Component c in tree[i].m_components.ToArray())
                {
                    if (now)
                    {
                        if (!c.m_awoken)
                        {
                            // Outside a Step a newly active component waits for the next Step to
                            // wake, unlike Unity, which calls Awake at once.
                            if (s_inFrame)
                                Awaken(c);
                        }
                        else if (c is Behaviour b && b.enabled)
                            Invoke(c, "OnEnable", null);
                    }
                    else if (c.m_awoken)
                    {
                        if (c is Behaviour b && b.enabled)
                            Invoke(c, "OnDisable", null);
                        if (c is MonoBehaviour m)
                            m.StopAllCoroutines();
                    }
                }
            }
        }

        /// <summary>
        /// Calls a message by name on the component's class or its base classes, private ones
        /// included. An exception is logged and the frame goes on. False when there is no such method.
        /// </summary>
        internal static bool Invoke(Component c, string message, object arg)
        {
            if (!(c is MonoBehaviour))
                return false;
            MethodInfo method = FindMethod(c.GetType(), message);
            if (method == null)
                return false;
            try
            {
                method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            return true;
        }

        static MethodInfo FindMethod(Type type, string message)
        {
            if (s_methods.TryGetValue((type, message), out MethodInfo cached))
                return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
            }
            s_methods[(type, message)] = found;
            return found;
        }

        internal static void LogException(Exception e)
        {
            string frame = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Debug.LogError(e.GetType().FullName + ": " + e.Message + (frame != null ? " (" + frame + ")" : ""));
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            // Destroying a Transform falls through both branches and is ignored silently here,
            // unlike Unity, which refuses with an error.
            if (obj is GameObject go)
            {
                Transform[] tree = go.GetComponentsInChildren<Transform>(true);
                foreach (Transform t in tree)
                    foreach (Component c in t.gameObject.m_components.ToArray())
                        DestroyComponent(c);
                if (go.m_transform.m_parent != null)
                    go.m_transform.m_parent.m_children.Remove(go.m_transform);
                foreach (Transform t in tree)
                {
                    t.gameObject.m_destroyed = true;
                    s_objects.Remove(t.gameObject);
                }
            }
            else if (obj is Component c && !(obj is Transform))
            {
                DestroyComponent(c);
                c.gameObject.m_components.Remove(c);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_awoken && c.gameObject.activeInHierarchy && c is Behaviour b && b.enabled)
                Invoke(c, "OnDisable", null);
            if (c.m_awoken)
                Invoke(c, "OnDestroy", null);
            if (c is MonoBehaviour m)
                m.StopAllCoroutines();
            c.m_destroyed = true;
        }

        /// <summary>
        /// Instantiate: copies the hierarchy with every component's fields, points references to
        /// objects inside the original at their copies, and wakes the copy at once.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject or Component can be cloned here, as any other Object fails this
            // cast, unlike Unity, which also instantiates assets such as materials.
            GameObject source = original is Component component ? component.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            foreach (Object made in map.Values.ToArray())
                if (made is Component c && !(made is Transform))
                    RemapFields(c, map);
            copy.name = source.name + "(Clone)";
            if (parent != null)
            {
                copy.m_transform.m_parent = parent;
                parent.m_children.Add(copy.m_transform);
            }
            if (setPose)
            {
                copy.m_transform.position = position;
                copy.m_transform.rotation = rotation;
            }
            if (copy.activeInHierarchy)
            {
                foreach (Transform t in copy.GetComponentsInChildren<Transform>())
                    foreach (Component c in t.gameObject.m_components.ToArray())
                        if (!c.m_awoken)
                            Awaken(c);
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source);
            go.m_inScene = true;
            s_objects.Add(go);
            map[source] = go;
            foreach (Component c in source.m_components)
            {
                // Every field is copied, private and non-serialized ones such as dictionaries
                // included, unlike Unity's Instantiate, which copies only what its serializer
                // saves.
                Component copy = (Component)c.CopyFields();
                copy.m_gameObject = go;
                copy.m_awoken = false;
                copy.m_started = false;
                if (copy is MonoBehaviour m)
                    m.m_coroutines = new List<Coroutine>();
                if (copy is Transform t)
                {
                    t.m_parent = null;
                    t.m_children = new List<Transform>();
                    go.m_transform = t;
                }
                go.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.m_transform.m_children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.m_transform.m_parent = go.m_transform;
                go.m_transform.m_children.Add(childCopy.m_transform);
            }
            return go;
        }

        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "m_coroutines")
                        continue;
                    object value = f.GetValue(c);
                    object remapped = Remap(value, map);
                    if (!ReferenceEquals(value, remapped))
                        f.SetValue(c, remapped);
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object copy) ? copy : value;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            Type type = value?.GetType();
            if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    copy.Add(Remap(item, map));
                return copy;
            }
            if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in (IDictionary)value)
                    copy[entry.Key] = Remap(entry.Value, map);
                return copy;
            }
            return value;
        }
    }
}
