/*
 * Moves this object through its Rigidbody and transform: an upward velocity kick for jumps, a
 * local rotation, and two ways of easing horizontal velocity toward a target while keeping the
 * vertical part. Start caches the Rigidbody that every velocity method uses.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ModuleMovePlayer : MonoBehaviour
{
    [Header("Insert your scene objects here")]
    [Tooltip("Slots must be filled")]
    private Rigidbody m_rigidbody;

    void Start()
    {
        m_rigidbody = GetComponent<Rigidbody>();
        if (!m_rigidbody)
        {
            Debug.Log("Can't find Rigidbody component!");
        }
    }

    public void Jump(float power)
    {
        m_rigidbody.velocity += Vector3.up * power;
    }
    public void Rotate(Vector3 direction, float power)
    {
        transform.rotation = transform.rotation * Quaternion.Euler(direction * power);
    }
    public void VelocityMoveXZ(float PowerX, float powerZ, float stepPower)
    {
        Vector3 velocityPrev = m_rigidbody.velocity;
        // PowerX drives transform.forward and powerZ drives transform.right, and velocity moves at
        // most stepPower per call: from rest toward a forward target of 6 with step 1, it reaches
        // 1 after one call.
        velocityPrev = Vector3.MoveTowards(velocityPrev, Vector3.zero + new Vector3(0, velocityPrev.y, 0) + transform.forward * PowerX + transform.right * powerZ, stepPower);
        m_rigidbody.velocity = velocityPrev;
    }
    public void VelocityTargetMoveXZRotateXZ(Vector3 targetPos, float powerRate, float stepPower)
    {
        Vector3 dir = targetPos - transform.position;
        float x = dir.x;
        float z = dir.z;
        transform.rotation = Quaternion.LookRotation(new Vector3(x, 0, z).normalized, Vector3.up);
        // The target speed is the horizontal distance capped at powerRate: 3 units away with
        // powerRate 5 gives 3, and 10 away gives 5, so the body slows as it nears the target.
        float powerRateMagnitude = Mathf.Clamp(new Vector2(x, z).magnitude, -powerRate, powerRate);
        Vector2 resDirection = new Vector2(x, z).normalized;
        Vector3 velocityPrev = new Vector3(Mathf.MoveTowards(m_rigidbody.velocity.x, resDirection.x * powerRateMagnitude, stepPower), 
            m_rigidbody.velocity.y, 
            Mathf.MoveTowards(m_rigidbody.velocity.z, resDirection.y * powerRateMagnitude, stepPower));
        m_rigidbody.velocity = velocityPrev;
    }
}
