// Stand-in for Unity's rendering, audio, animation and serialisation parts (UnityEngine): state only, nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float m_orthographicSize = 5f;
        private float m_fieldOfView = 60f;
        private int m_pixelWidth = 1920;
        private int m_pixelHeight = 1080;

        /// <summary>The first enabled Camera on an active object tagged "MainCamera", else null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Host.FindActive<Camera>())
                {
                    if (camera.enabled && camera.gameObject.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float orthographicSize
        {
            get { return m_orthographicSize; }
            set { m_orthographicSize = value; }
        }

        /// <summary>Screen width in pixels; settable by the host.</summary>
        public int pixelWidth
        {
            get { return m_pixelWidth; }
            set { m_pixelWidth = value; }
        }

        /// <summary>Screen height in pixels; settable by the host.</summary>
        public int pixelHeight
        {
            get { return m_pixelHeight; }
            set { m_pixelHeight = value; }
        }

        /// <summary>
        /// A perspective ray from the camera's position through the screen point (pixels, origin
        /// bottom left), using fieldOfView and the pixel aspect, turned by the camera's rotation.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float aspect = m_pixelHeight != 0 ? (float)m_pixelWidth / m_pixelHeight : 1f;
            float nx = m_pixelWidth != 0 ? pos.x / m_pixelWidth * 2f - 1f : 0f;
            float ny = m_pixelHeight != 0 ? pos.y / m_pixelHeight * 2f - 1f : 0f;
            float tanHalf = (float)Math.Tan(m_fieldOfView * 0.5f * Math.PI / 180.0);
            Vector3 local = new Vector3(nx * tanHalf * aspect, ny * tanHalf, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Keeps what was asked of it. Play marks it playing until Pause; PlayOneShot counts the
    /// one-shots and keeps the last volume in public fields for the host to print.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private AudioClip m_clip;
        private float m_volume = 1f;
        private bool m_isPlaying;

        /// <summary>How many times PlayOneShot was called.</summary>
        public int oneShotCount;
        /// <summary>The volume scale of the last PlayOneShot.</summary>
        public float lastOneShotVolume;

        public AudioClip clip
        {
            get { return m_clip; }
            set { m_clip = value; }
        }

        public float volume
        {
            get { return m_volume; }
            set { m_volume = value; }
        }

        public bool isPlaying
        {
            get { return m_isPlaying; }
        }

        public void Play()
        {
            m_isPlaying = true;
        }

        public void Pause()
        {
            m_isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            oneShotCount++;
            lastOneShotVolume = volumeScale;
        }
    }

    /// <summary>Parameters by name only; no states or clips.</summary>
    public class Animator : Behaviour
    {
        private Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        private Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public void SetBool(string name, bool value)
        {
            m_bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return m_bools.TryGetValue(name, out value) && value;
        }

        public void SetFloat(string name, float value)
        {
            m_floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return m_floats.TryGetValue(name, out value) ? value : 0f;
        }
    }

    /// <summary>Play/Stop state and the emission and shape settings; emits nothing.</summary>
    public class ParticleSystem : Component
    {
        private bool m_isPlaying;
        private float m_rateOverTime = 10f;
        private Vector3 m_shapeScale = new Vector3(1f, 1f, 1f);

        public bool isPlaying
        {
            get { return m_isPlaying; }
        }

        public void Play()
        {
            m_isPlaying = true;
        }

        public void Stop()
        {
            m_isPlaying = false;
        }

        /// <summary>A handle onto this system: writing through it changes the system.</summary>
        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        /// <summary>A handle onto this system: writing through it changes the system.</summary>
        public ShapeModule shape
        {
            get { return new ShapeModule(this); }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_system;

            internal EmissionModule(ParticleSystem system)
            {
                m_system = system;
            }

            // Nothing turns emission off, so it is always on.
            public bool enabled
            {
                get { return true; }
            }

            public float rateOverTime
            {
                get { return m_system.m_rateOverTime; }
                set { m_system.m_rateOverTime = value; }
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_system;

            internal ShapeModule(ParticleSystem system)
            {
                m_system = system;
            }

            public Vector3 scale
            {
                get { return m_system.m_shapeScale; }
                set { m_system.m_shapeScale = value; }
            }
        }
    }

    public class Material : Object
    {
        private Color m_color = Color.white;

        public Material(string name)
        {
            this.name = name;
        }

        /// <summary>A copy of source (name and colour).</summary>
        public Material(Material source)
        {
            name = source.name;
            m_color = source.m_color;
        }

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }
    }

    /// <summary>
    /// Holds materials. The host sets sharedMaterial; the first read of materials gives this
    /// renderer copies of its own ("name (Instance)"), as Unity does, so changing their colour
    /// touches no other renderer. A clone made by Instantiate copies its own again on its first
    /// read.
    /// </summary>
    public class MeshRenderer : Component
    {
        private Material[] m_materials = new Material[0];
        // The renderer whose own copies m_materials holds; a clone has another id, so it copies again.
        private int m_ownerId;

        public Material sharedMaterial
        {
            set
            {
                m_materials = new Material[] { value };
                m_ownerId = 0;
            }
        }

        public Material[] materials
        {
            get
            {
                MakeOwnMaterials();
                return (Material[])m_materials.Clone();
            }
        }

        private void MakeOwnMaterials()
        {
            if (m_ownerId == GetInstanceID())
            {
                return;
            }
            Material[] own = new Material[m_materials.Length];
            for (int i = 0; i < own.Length; i++)
            {
                own[i] = new Material(m_materials[i]);
                own[i].name = m_materials[i].name + " (Instance)";
            }
            m_materials = own;
            m_ownerId = GetInstanceID();
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2
    }

    public static class Cursor
    {
        private static CursorLockMode s_lockState = CursorLockMode.None;
        private static bool s_visible = true;

        public static CursorLockMode lockState
        {
            get { return s_lockState; }
            set { s_lockState = value; }
        }

        public static bool visible
        {
            get { return s_visible; }
            set { s_visible = value; }
        }
    }

    /// <summary>
    /// Unity's JSON form through Newtonsoft.Json: fields only (public ones and those marked
    /// [SerializeField]), base class fields first, no properties.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            Formatting = Formatting.None,
        };

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, s_settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, s_settings);
        }

        private sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<Type> chain = new List<Type>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    chain.Insert(0, t);
                }
                List<MemberInfo> members = new List<MemberInfo>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (Type t in chain)
                {
                    foreach (FieldInfo field in t.GetFields(flags))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                        {
                            members.Add(field);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                property.Ignored = false;
                return property;
            }
        }
    }
}
