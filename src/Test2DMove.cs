/*
 * Drives a 2D character from the keyboard axes and the first touch on screen, setting the
 * Rigidbody2D velocity each frame. m_horizontal and m_vertical hold a facing that feeds the
 * Animator's "H" and "V" floats and picks a back, front or side equipment view through EquipSlots.
 * Touch is handled after the keyboard, so a finger on screen overrides the keyboard's velocity and
 * facing. ChangeZoom cycles the main camera's orthographic size.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Test2DMove : MonoBehaviour
{
    private Vector3Int m_pendingPos;
    private Vector3 m_offset;
    private Rigidbody2D m_rig;
    private GraphicRaycaster m_gr;
    private Vector3 m_oldSize;
    /// <summary>
    /// Diagonals use 100 per axis and straight moves use 141, so both give about the same speed:
    /// (100,100) has a length of 141.4.
    /// </summary>
    private const float MAX_SPEED = 141f;
    private const float X_SPEED = 100f;
    private const float Y_SPEED = 100f;
    private PointerEventData m_PointerEventData;
    private EventSystem m_EventSystem;
    public Text m_text;
    private Animator m_animator;
    private float m_horizontal;
    private float m_vertical;
    private EquipSlots m_es;
    private Vector2 touchOrigin = -Vector2.one;
    private Camera m_mainCamera;
    private float m_zoomParam;

    private void Start()
    {
        m_horizontal = 0;
        m_vertical = 0;
        m_rig = GetComponent<Rigidbody2D>();
        // Start needs scene objects named "Controllers", holding a GraphicRaycaster, and
        // "EventSystem".
        m_gr = GameObject.Find("Controllers").GetComponent<GraphicRaycaster>();
        m_EventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        m_animator = GetComponent<Animator>();
        m_es = GetComponent<EquipSlots>();


        m_mainCamera = Camera.main;
        m_zoomParam = 5f;

    }
    private void Update()
    {
        #region Keyboard

        float h = Input.GetAxisRaw("Horizontal");
        float v = Input.GetAxisRaw("Vertical");
       
        // Past ±0.6 the facing snaps to ±1; inside that band a full facing drops to ±0.5, keeping
        // its sign after release, e.g. 1 becomes 0.5.
        if (h > 0.6f)
        {
            m_horizontal = 1;
        }
        else if (h < -0.6f)
        {
            m_horizontal = -1;
        }
        else
        {
            if (m_horizontal > 0.6f) { m_horizontal = 0.5f; }
            else if (m_horizontal < -0.6f) { m_horizontal = -0.5f; }
        }
        if (v > 0.6f)
        {
            m_vertical = 1;
        }
        else if (v < -0.6f)
        {
            m_vertical = -1;
        }
        else
        {
            if (m_vertical > 0.6f) { m_vertical = 0.5f; }
            else if (m_vertical < -0.6f) { m_vertical = -0.5f; }
        }

        // Only when both axes are pressed is the 100-per-axis diagonal speed used, e.g. h=v=1
        // gives (2,2) at the default step, a length of 2.83.
        if (Mathf.Abs(h) > 0.1f && Mathf.Abs(v) > 0.1f)
        {
            // Speeds are scaled by the fixed physics step, not by frame time, so the velocity (2.82
            // per second straight with the default 0.02 s step) is the same at any frame rate.
            m_rig.velocity = new Vector3(h * Time.fixedDeltaTime * X_SPEED, v * Time.fixedDeltaTime * Y_SPEED, 0);
        }
        else
        {
            m_rig.velocity = new Vector3(h * Time.fixedDeltaTime * MAX_SPEED, v * Time.fixedDeltaTime * MAX_SPEED, 0);
        }

        m_animator.SetFloat("H", m_horizontal);
        m_animator.SetFloat("V", m_vertical);
        // Ties go to the vertical branch, so a facing of (0,0) shows the front and a remaining
        // (0,0.5) after pressing up shows the back.
        if (Mathf.Abs(m_horizontal) <= Mathf.Abs(m_vertical))
        {
            if (m_vertical > Mathf.Epsilon)
            { m_es.UpdateMyEquipmentBack(); }
            else
            { m_es.UpdateMyEquipmentFront(); }
        }
        else
        {
            m_es.UpdateMyEquipmentSide();
        }

        #endregion



        #region Touch

        // Only the first touch counts, and ended or cancelled touches are ignored, leaving the
        // keyboard result in place.
        if (Input.touchCount > 0)
        {
            var touch = Input.touches[0];
            if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
            {
                touchOrigin = touch.position;
                m_PointerEventData = new PointerEventData(m_EventSystem);
                m_PointerEventData.position = touchOrigin;

                var raycastResultsList = new System.Collections.Generic.List<RaycastResult>();
                m_gr.Raycast(m_PointerEventData, raycastResultsList);
                m_text.text = string.Empty;
                bool foundBtn = false;
                // Every tagged hit is applied in list order, so a later button overwrites an
                // earlier one; within one name, the first code matched in this order wins.
                foreach (RaycastResult l in raycastResultsList)
                {

                    if (l.gameObject.tag.Contains("UIControlBtn"))
                    {
                        foundBtn = true;
                        m_text.text += "Hit " + l.gameObject.name;
                        if (l.gameObject.name.Contains("LU"))
                        {
                            // Diagonal buttons give (±2,±2) at the default 0.02 s step, and
                            // straight buttons give ±2.82 on one axis, as with the keyboard.
                            m_rig.velocity = new Vector2(-Time.fixedDeltaTime * X_SPEED, Time.fixedDeltaTime * Y_SPEED);
                            m_horizontal = -1;
                            m_vertical = 1;
                        }
                        else if (l.gameObject.name.Contains("RU"))
                        {
                            m_rig.velocity = new Vector2(Time.fixedDeltaTime * X_SPEED, Time.fixedDeltaTime * Y_SPEED);
                            m_horizontal = 1;
                            m_vertical = 1;
                        }
                        else if (l.gameObject.name.Contains("RD"))
                        {
                            m_rig.velocity = new Vector2(Time.fixedDeltaTime * X_SPEED, -Time.fixedDeltaTime * Y_SPEED);
                            m_horizontal = 1;
                            m_vertical = -1;
                        }
                        else if (l.gameObject.name.Contains("LD"))
                        {
                            m_rig.velocity = new Vector2(-Time.fixedDeltaTime * X_SPEED, -Time.fixedDeltaTime * Y_SPEED);
                            m_horizontal = -1;
                            m_vertical = -1;
                        }
                        else if (l.gameObject.name.Contains("RIGHT"))
                        {
                            m_rig.velocity = new Vector2(Time.fixedDeltaTime * MAX_SPEED, 0);
                            m_horizontal = 1;
                            m_vertical = 0;
                        }
                        else if (l.gameObject.name.Contains("LEFT"))
                        {
                            m_rig.velocity = new Vector2(-Time.fixedDeltaTime * MAX_SPEED, 0);
                            m_horizontal = -1;
                            m_vertical = 0;
                        }
                        else if (l.gameObject.name.Contains("UP"))
                        {
                            m_rig.velocity = new Vector2(0, Time.fixedDeltaTime * MAX_SPEED);
                            m_horizontal = 0;
                            m_vertical = 1;
                        }
                        else if (l.gameObject.name.Contains("DOWN"))
                        {
                            m_rig.velocity = new Vector2(0, -Time.fixedDeltaTime * MAX_SPEED);
                            m_horizontal = 0;
                            m_vertical = -1;
                        }

                    }

                }
                // A finger off every button stops the body and halves the facing, just as
                // releasing the keys does.
                if (!foundBtn)
                {
                    if (m_horizontal > 0.6f) { m_horizontal = 0.5f; }
                    else if (m_horizontal < -0.6f) { m_horizontal = -0.5f; }
                    if (m_vertical > 0.6f) { m_vertical = 0.5f; }
                    else if (m_vertical < -0.6f) { m_vertical = -0.5f; }
                    m_rig.velocity = Vector2.zero;
                }



                m_animator.SetFloat("H", m_horizontal);
                m_animator.SetFloat("V", m_vertical);
                if (Mathf.Abs(m_horizontal) <= Mathf.Abs(m_vertical))
                {
                    if (m_vertical > 0)
                    { m_es.UpdateMyEquipmentBack(); }
                    else
                    { m_es.UpdateMyEquipmentFront(); }
                }
                else
                {
                    m_es.UpdateMyEquipmentSide();
                }
            }

        }
        #endregion
    }

    /// <summary>
    /// Applies the current size and then advances it, so successive calls give 5, 10, 15, 20 and
    /// then 5 again.
    /// </summary>
    public void ChangeZoom()
    {
        m_mainCamera.orthographicSize = m_zoomParam;
        m_zoomParam += 5f;
        if (m_zoomParam > 20)
        { m_zoomParam = 5; }
    }



}
