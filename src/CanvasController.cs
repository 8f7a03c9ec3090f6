/*
 * Drives a canvas through optional behaviours chosen by its boolean toggles: timed
 * self-destruction, a fade of its text, a constant random drift, facing the main camera and hiding
 * beyond a distance. Start rolls the drift vector, schedules destruction, sets the first text
 * color and enables the Canvas. FixedUpdate then advances the m_timeLeft clock that the fade
 * reads, and applies the drift, the fade and the camera checks on every physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class CanvasController : MonoBehaviour
{
    [Header("Destroy this GO after duration")]
    public bool isDestroyAfter;
    public float m_delayToDestroy;
    /// <summary>
    /// Seconds elapsed since Start. It only advances when isDestroyAfter is set, so with recoloring
    /// alone it stays 0 and the alpha stays at Clamp01(m_delayToDestroy - 0.5).
    /// </summary>
    private float m_timeLeft;


    [Header("Change color after time")]
    public bool isRecoloring;
    public Text m_text;


    [Header("Canvas will fly in selected direction")]
    public bool isFlyAway;
    private Vector3 whereToFly;
    public Vector2 m_directionRangeX;
    public Vector2 m_directionRangeY;
    public Vector2 m_directionRangeZ;
    

    [Header("Find main camera GO and Look rotation at it")]
    public bool isMustTurnToMainCamera;
    Canvas m_canvas;

    [Header("If must hide at distance - check this")]
    public bool isMustHideDistance;
    public float m_distance;

    private void Start()
    {
        m_timeLeft = 0;
        if (isFlyAway)
        {
            // Each Vector2 holds a min (x) and a max (y) for one axis, and Random.Range on floats
            // can return either end.
            whereToFly = new Vector3(Random.Range(m_directionRangeX.x, m_directionRangeX.y),
                Random.Range(m_directionRangeY.x, m_directionRangeY.y),
                Random.Range(m_directionRangeZ.x, m_directionRangeZ.y));
        }
        if (isDestroyAfter)
        {
            Destroy(gameObject, m_delayToDestroy);
        }
        if (isRecoloring)
        {
            m_text.color = m_preferedColor;
        }
        m_canvas = GetComponent<Canvas>();
        m_canvas.enabled = true;
    }
    private void FixedUpdate()
    {
        if (isDestroyAfter)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so this sums physics
            // time.
            m_timeLeft += Time.deltaTime;
        }
        if (isFlyAway)
        {
            // The vector is added once per physics step, so the speed scales with the step rate:
            // at 50 steps per second, (0, 0.02, 0) rises 1 unit per second.
            transform.position += whereToFly;
        }
        if (isRecoloring)
        {
            // With m_delayToDestroy 3, alpha is 1 up to m_timeLeft 1.5, 0.5 at 2.0 and 0 from 2.5,
            // so the text is invisible half a second before destruction.
            m_preferedColor.a = Mathf.Clamp01(m_delayToDestroy - 0.5f - m_timeLeft);
            m_text.color = m_preferedColor;
        }
        if (Camera.main != null)
        {
            if (isMustHideDistance)
            {
                // Closer than m_distance, the canvas is re-enabled and may turn to the camera;
                // farther away it is disabled and not rotated.
                if (Vector3.Distance(transform.position, Camera.main.transform.position) < m_distance)
                {
                    if (!m_canvas.isActiveAndEnabled)
                    {
                        m_canvas.enabled = true;
                    }
                    if (isMustTurnToMainCamera)
                    {
                        transform.LookAt(Camera.main.transform);
                    }
                }
                else
                {
                    if (m_canvas.isActiveAndEnabled)
                    {
                        m_canvas.enabled = false;
                    }
                }
            }
            else 
            {
                if (isMustTurnToMainCamera)
                {
                    transform.LookAt(Camera.main.transform);
                }
            }
        }
    }
}
