/*
 * Orbits a camera object around an actor from mouse input. Start resolves the camera and actor
 * slots and resets the distance and angles. Then, on each Update while m_isMakeUpdates is on,
 * mouse movement becomes a clamped pitch change and scroll becomes a clamped distance, and the
 * camera is placed that far back from the actor along its own forward axis.
 */
using UnityEngine;

public partial class ModuleCamera : MonoBehaviour
{
    [Header("Set your scroll camera speed by axis")]
    [Range(0, 10)] public float m_scrollSpeedX;
    [Range(0, 10)] public float m_scrollSpeedY;


    [Header("Set bounds between your camera and actor (min/max)")]
    public Vector2 m_boundsDistanceCameraToActor;


    [Header("Vector2 bounds for clamping X Y angles (min/max)")]
    public Vector2 m_boundsAngleX;
    public Vector2 m_boundsAngleY;


    [Header("General toogles for module")]
    public bool isMainCamera;
    public bool isSetActiveCamera;
    private float m_cameraDistance;
    private Vector2 m_cameraAngle;


    [Header("Enable this script?")]
    public bool m_isMakeUpdates;
    // Use this for initialization
    void Start()
    {
        if (isMainCamera)
        {
            if(!m_cameraSlot)
            {
                m_cameraSlot = Camera.main.gameObject;
                m_cameraSlot.name = "Main Camera";
                m_cameraSlot.tag = "MainCamera";
            }
            else
            {
                Debug.Log("Camera.main.gameObject can't be found!");
            }
        }
        else
        {
            if (!m_cameraSlot)
            {
                Debug.Log("m_cameraSlot wasn't set!");
            }
        }
        // Without an actor slot, the camera orbits this object.
        if (!m_actorSlot)
        {
            m_actorSlot = gameObject;
            Debug.Log("this.gameObject wasn't set!");
        }
        // The starting distance is fixed at 6 units and is clamped to
        // m_boundsDistanceCameraToActor only on the first Update.
        m_cameraDistance = 6;
        m_cameraAngle.x = 0;
        m_cameraAngle.y = 0;

        if (isSetActiveCamera && m_cameraSlot)
        {
            m_cameraSlot.SetActive(true);
            m_cameraSlot.tag = "MainCamera";
        }
    }

    void Update()
    {
        if (!m_isMakeUpdates)
        {
            return;
        }
        float rotX = Input.GetAxis("Mouse X") * m_scrollSpeedX;
        float rotY = Input.GetAxis("Mouse Y") * m_scrollSpeedY;
        Vector2 prevCamAngle = m_cameraAngle;
        // The mouse delta is subtracted, so moving the mouse right or up lowers the angle;
        // clamping here is what holds the angle within its bounds.
        m_cameraAngle.x = Mathf.Clamp(m_cameraAngle.x - rotX, m_boundsAngleX.x, m_boundsAngleX.y);
        m_cameraAngle.y = Mathf.Clamp(m_cameraAngle.y - rotY, m_boundsAngleY.x, m_boundsAngleY.y);
        // The camera turns by the change in the clamped Y angle, so at a bound the delta is 0 and
        // tilting stops.
        m_cameraSlot.transform.RotateAround(m_actorSlot.transform.position, transform.right, m_cameraAngle.y - prevCamAngle.y);
        // Scrolling up shrinks the distance: 6 with a scroll delta of 1 and bounds (2, 10) gives
        // 5.
        m_cameraDistance = Mathf.Clamp(m_cameraDistance - Input.mouseScrollDelta.y, m_boundsDistanceCameraToActor.x, m_boundsDistanceCameraToActor.y);
        m_cameraSlot.transform.position = m_actorSlot.transform.position - m_cameraSlot.transform.forward * m_cameraDistance;

    }
}
