// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems): widget state and a screen-rectangle graphic raycaster; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        private Color m_color = Color.white;

        /// <summary>
        /// The graphic's rectangle on the screen in pixels, set by the host: GraphicRaycaster hits
        /// the graphic when the pointer lies in it.
        /// </summary>
        public Rect screenRect;

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }
    }

    public class Text : Graphic
    {
        private string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }
    }

    public class Image : Graphic
    {
        private Sprite m_sprite;

        public Sprite sprite
        {
            get { return m_sprite; }
            set { m_sprite = value; }
        }
    }

    /// <summary>Value kept between 0 and maxValue, as Unity clamps it.</summary>
    public class Slider : Behaviour
    {
        private float m_value;
        private float m_maxValue = 1f;

        public float value
        {
            get { return m_value; }
            set { m_value = Clamp(value); }
        }

        public float maxValue
        {
            set
            {
                m_maxValue = value;
                m_value = Clamp(m_value);
            }
        }

        private float Clamp(float v)
        {
            float low = Math.Min(0f, m_maxValue);
            float high = Math.Max(0f, m_maxValue);
            return v < low ? low : (v > high ? high : v);
        }
    }

    public class Toggle : Behaviour
    {
        private bool m_isOn;

        public bool isOn
        {
            get { return m_isOn; }
            set { m_isOn = value; }
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class GraphicRaycaster : Behaviour
    {
        /// <summary>
        /// Adds every active, enabled Graphic under this object (itself included,
        /// in hierarchy order) whose screenRect holds the pointer position.
        /// </summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            foreach (Graphic graphic in GetComponentsInChildren<Graphic>())
            {
                if (graphic.enabled && graphic.screenRect.Contains(eventData.position))
                {
                    resultAppendList.Add(new RaycastResult { gameObject = graphic.gameObject });
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }

    public class PointerEventData
    {
        private Vector2 m_position;

        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position
        {
            get { return m_position; }
            set { m_position = value; }
        }
    }

    public struct RaycastResult
    {
        private GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
            set { m_gameObject = value; }
        }
    }
}
