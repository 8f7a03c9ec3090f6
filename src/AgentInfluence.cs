/*
 * Pairs a weight from f_GetInfluence with a movement step in f_Action for a set of steering
 * behaviours. AgentBaseInfluence and its subclasses steer a NavMeshAgent by setting or stopping
 * its destination. The BaseInfluenceScript subclasses push a Rigidbody with AddForce, mostly
 * toward or away from the world origin or a currentTarget object. Weights are constants or depend
 * on position or on whether currentTarget is set, so one object can report different values on
 * different frames. Four classes repeat one search coroutine throttled by isFindTarget, and fields
 * filled in Start must be set before f_Action runs.
 */
using MyLib;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Reports a constant weight of 40 and hands "Alive", a scan range of 30 and an end distance of 2
/// to f_FollowTag.
/// </summary>
public class AgentAliveEngager : AgentBaseInfluence
{
    public override int f_GetInfluence() { return 40; }
    public override void f_Action()
    {
        f_FollowTag("Alive", 30, 2f);
    }
}
public class AgentBaseInfluence : BaseInfluenceScript
{
    /// <summary>
    /// Start only logs when no NavMeshAgent is present, but the engage methods below read this
    /// field unconditionally.
    /// </summary>
    public NavMeshAgent m_agent;
    public GameObject m_target;
    public Brain thisBrain;
    public void Start()
    {
        m_agent = GetComponent<NavMeshAgent>();
        if(m_agent == null) { Debug.Log("no agent!"); }
        thisBrain = gameObject.GetComponent<Brain>();
    }
    
    /// <summary>
    /// Does nothing without a target; otherwise it re-issues the destination on every call until
    /// isEngageCompleted reports arrival, then zeroes the velocity and stops the agent.
    /// </summary>
    public void f_EngageCurrTrgt(float _distance)
    {
        if (m_target != null)
        {
            if (MyLib.Brain.isEngageCompleted(m_agent, m_target.transform.position, _distance) == false)
            {
                m_agent.SetDestination(m_target.transform.position);
                m_agent.isStopped = false;
            }
            else
            {
                m_agent.velocity = Vector3.zero;
                m_agent.isStopped = true;
            }
        }
    }
    #region Engage Function
    /// <summary>
    /// Same arrival test as f_EngageCurrTrgt, but for an explicit point, and it returns true once
    /// arrived so callers can chain on it.
    /// </summary>
    public bool f_EngagePosition(float _distance, Vector3 _pos)
    {
        if (MyLib.Brain.isEngageCompleted(m_agent, _pos, _distance) == false)
        {
            m_agent.SetDestination(_pos);
            m_agent.isStopped = false;
            return false;
        }
        else
        {
            m_agent.velocity = Vector3.zero;
            // Unity reports an error when isStopped is set on an agent that is not placed on a
            // NavMesh, so stopping is skipped off-mesh while the velocity is still zeroed.
            if (m_agent.isOnNavMesh)
            {
                m_agent.isStopped = true;
            }
            return true;
        }
    }
    /// <summary>
    /// Read-only form of f_EngagePosition: it runs the same test without touching the agent.
    /// </summary>
    public bool f_isEngagePosition(float _distance, Vector3 _pos)
    {
        if (MyLib.Brain.isEngageCompleted(m_agent, _pos, _distance) == false)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    public void f_FollowTag(string _tagOfTrgt, float _scanRange, float _endEngageDistance)
    {
        if (thisBrain.isListAccessable)
        {
            m_target = null;
        }
    }
    public bool f_isTagNear(string _tagOfTrgt, float _scanRange)
    {
        return false;
    }
    #endregion

    /// <summary>
    /// Defaults for subclasses that do not override: weight 0 and an empty action.
    /// </summary>
    public override int f_GetInfluence()
    {
        return 0;
    }

    public override void f_Action()
    {
    }
}
/// <summary>
/// Weight 1. The target is the agent's own position, so f_EngagePosition either stops the agent
/// where it stands or sets a destination at its feet, depending on isEngageCompleted.
/// </summary>
public class SitDown : AgentBaseInfluence
{
    public override int f_GetInfluence() { return 1; }
    public override void f_Action()
    {
        f_EngagePosition(2f, transform.position);
    }
}
public partial class CorpsEater : MonoBehaviour
{
    /// <summary>
    /// Seconds of bite cooldown, read by f_ResetBiteCooldown; Start overwrites any inspector value
    /// with 1.
    /// </summary>
    public float eater_speed;
    public int eater_value;
    [HideInInspector]
    public bool isCanBite = true;
    [HideInInspector]
    public bool isFindTarget = false;
    public float distanceFloor;
    private float bited_amount;
    private Brain thisBrain;
    float findDelay;
    void Start()
    {
        // Each value here replaces what the inspector holds, so these are the effective settings.
        findDelay = 2;
        thisBrain = GetComponent<Brain>();
        distanceFloor = 2.5f;
        isFindTarget = false;
        eater_speed = 1f;
        eater_value = 5;
        isCanBite = true;
        currentTarget = null;
        // 2.5 × 1.5 gives a final distanceFloor of 3.75.
        distanceFloor *= 1.5f;

    }

    /// <summary>
    /// Runs every physics step. StartCoroutine executes f_ResetBiteCooldown up to its first yield
    /// at once, so isCanBite is false before the next step and only one cooldown runs per
    /// eater_speed seconds. The search coroutine is started every step, and its isFindTarget guard
    /// makes extra starts end immediately.
    /// </summary>
    void FixedUpdate()
    {
        if (isCanBite && currentTarget != null)
        {
            StartCoroutine(f_ResetBiteCooldown());
        }
        StartCoroutine(f_FindMinDistanceTarget());
    }

    IEnumerator f_ResetBiteCooldown()
    {
        isCanBite = false;
        yield return new WaitForSeconds(eater_speed);
        isCanBite = true;
    }
    /// <summary>
    /// Holds isFindTarget while it waits, first until the brain's list is accessible and then for
    /// findDelay seconds, so a new pass starts at most about every 2 seconds once the list is
    /// available.
    /// </summary>
    IEnumerator f_FindMinDistanceTarget()
    {
        if (!isFindTarget)
        {
            isFindTarget = true;
            while (!thisBrain.isListAccessable)
            {
                // Re-checks the flag roughly once per frame.
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(findDelay);
            isFindTarget = false;
        }
    }
}
/// <summary>
/// Weight 100 once the object is more than 30 units from the world origin, 0 inside that radius.
/// </summary>
public class MoveFromEdge : BaseInfluenceScript
{
    public Rigidbody rb;
    public Transform[] core_transform;
    public Vector3 direction;
    public bool isChangeAngle;
    public float moveSpeed;

    // Use this for initialization
    void Start()
    {
        moveSpeed = 30f;
        isChangeAngle = false;
    }

    public override int f_GetInfluence()
    {
        if (transform.position.magnitude > 30f)
        {
            return 100;
        }
        else
        {
            return 0;
        }
    }

    public override void f_Action()
    {
        // LookAt runs synchronously inside StartCoroutine; the one-second wait only keeps
        // isChangeAngle set, so turning toward the origin happens at most once per second.
        StartCoroutine(f_ChangeAngle());
        rb = GetComponent<Rigidbody>();
        // GetComponentsInChildren puts the object's own Transform first, so index 1 is its first
        // child in depth-first order and the object needs at least one child.
        core_transform = rb.GetComponentsInChildren<Transform>();
        direction = core_transform[1].forward;
        // Default ForceMode.Force, so the push of 30 along the child's forward is scaled by the
        // body's mass.
        rb.AddForce(direction * moveSpeed);
    }

    IEnumerator f_ChangeAngle()
    {
        if (!isChangeAngle)
        {
            isChangeAngle = true;
            transform.LookAt(Vector3.zero);
            yield return new WaitForSeconds(1);
            isChangeAngle = false;
        }
    }
}

/// <summary>
/// Same edge idea with a 44-unit radius, but it pulls straight toward the origin with
/// mass-independent acceleration and hops while low.
/// </summary>
public class MoveFromEdgeH : BaseInfluenceScript
{
    public float movementSpeed;
    public Rigidbody rb;
    public Vector3 direction;
    public float jumpPower;
    // Use this for initialization
    void Start()
    {
        movementSpeed = 0.3f;
        jumpPower = 0.5f;
        rb = GetComponent<Rigidbody>();
    }

    public override int f_GetInfluence()
    {
        if (transform.position.magnitude > 44)
        {
            return 100;
        }
        else
        {
            return 0;
        }
    }

    public override void f_Action()
    {
        StartCoroutine(f_MovingToTarget());
        StartCoroutine(f_StartJumping());
        // Halves every component once speed passes 10, e.g. a speed of 14 becomes 7; this repeats
        // on each call while it stays above 10.
        if (rb.velocity.magnitude > 10f)
        {
            rb.velocity = new Vector3(rb.velocity.x/2, rb.velocity.y/2, rb.velocity.z/2);
        }
    }

    IEnumerator f_MovingToTarget()
    {
        transform.LookAt(Vector3.zero);
        // Zeroing the pitch keeps the body upright when the origin is above or below it, leaving
        // only the turn around y.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
        // Negating the position gives the vector to the origin: at (50,0,0) the push is (-1,0,0) ×
        // 0.3.
        direction = -transform.position;
        rb.AddForce(direction.normalized * movementSpeed, ForceMode.Acceleration);
        yield return new WaitForSeconds(0);
    }

    IEnumerator f_StartJumping()
    {
        // Adds 0.5 of upward acceleration on every call while y is below 0.8; the yield only ends
        // the coroutine.
        if (transform.position.y<0.8f)
        {
            rb.AddForce(Vector3.up * jumpPower, ForceMode.Acceleration);
            yield return new WaitForSeconds(0);
        }
    }
}

/// <summary>
/// Weight 80 while currentTarget is set and 0 otherwise, and it pushes the body away from that
/// target.
/// </summary>
public class MoveFromEntities : BaseInfluenceScript
{
    public float angle;
    public bool isFindTarget;
    public float movementSpeed;
    public Rigidbody rb;
    public Transform[] core_transform;
    public Vector3 direction;
    public GameObject currentTarget;
    public float distanceFloor;
    public float jumpPower;
    private Brain thisBrain;
    float findDelay;
    // Use this for initialization
    void Start()
    {
        findDelay = 2;
        thisBrain = GetComponent<Brain>();
        isFindTarget = false;
        rb = GetComponent<Rigidbody>();
        movementSpeed = 0.3f;
        jumpPower = 0.5f;
        distanceFloor = 5f;
        // 5 × 1.5 gives 7.5.
        distanceFloor *= 1.5f;
    }
    IEnumerator f_FindMinDistanceTarget()
    {
        if (!isFindTarget)
        {
            isFindTarget = true;
            while (!thisBrain.isListAccessable)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(findDelay);
            isFindTarget = false;
        }
    }
    /// <summary>
    /// Turns to face the target and then pushes the opposite way: with the target at (3,0,4) from
    /// the body, the acceleration is (-0.18,0,-0.24).
    /// </summary>
    IEnumerator f_MovingFromTarget()
    {
        transform.LookAt(currentTarget.transform.position);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
        direction = currentTarget.transform.position - transform.position;
        rb.AddForce(-direction.normalized * movementSpeed, ForceMode.Acceleration);
        yield return new WaitForSeconds(0);
    }
    IEnumerator f_StartJumping()
    {
        if (transform.position.y < 0.8f)
        {
            rb = GetComponent<Rigidbody>();
            rb.AddForce(Vector3.up * jumpPower, ForceMode.Acceleration);
            yield return new WaitForSeconds(0);
        }
    }
    /// <summary>
    /// Starting the search coroutine is harmless to repeat because of its isFindTarget guard; the
    /// weight depends only on currentTarget at this moment.
    /// </summary>
    public override int f_GetInfluence()
    {
        StartCoroutine(f_FindMinDistanceTarget());
        if (currentTarget != null)
        {
            return 80;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// The velocity halving matches MoveFromEdgeH and applies only while a target exists.
    /// </summary>
    public override void f_Action()
    {
        StartCoroutine(f_FindMinDistanceTarget());
        if (currentTarget != null)
        {
            StartCoroutine(f_MovingFromTarget());
            StartCoroutine(f_StartJumping());
            if (rb.velocity.magnitude > 10f)
            {
                rb.velocity = new Vector3(rb.velocity.x/2, rb.velocity.y/2, rb.velocity.z/2);
            }
        }
    }
}
/// <summary>
/// Weight 0, and it pushes with a force of 30 along the first child's forward, using the same
/// index-1 rule as MoveFromEdge.
/// </summary>
public class MoveStraight : BaseInfluenceScript
{
    public Rigidbody rb;
    public Transform[] core_transform;
    public Vector3 direction;
    float move_speed; // Use this for initialization
               void Start()
    {
        move_speed = 30f;
    }

    public override int f_GetInfluence()
    {

        return 0;
    }

    public override void f_Action()
    {
        rb = GetComponent<Rigidbody>();
        core_transform = rb.GetComponentsInChildren<Transform>();
        direction = core_transform[1].forward;
        rb.AddForce(direction * move_speed);
    }
}

/// <summary>
/// Weight 70 with a target and 30 without, and it pushes toward the target only when one is set.
/// </summary>
public class MoveToCorps : BaseInfluenceScript
{
    public bool isFindTarget;
    public Rigidbody rb;
    public Transform[] core_transform;
    public Vector3 direction;
    public GameObject currentTarget;
    public float movementSpeed;
    public float distanceFloor;
    private Brain thisBrain;
    float findDelay;
    // Use this for initialization
    void Start()
    {
        findDelay = 2;
        thisBrain = GetComponent<Brain>();
        isFindTarget = false;
        rb = GetComponent<Rigidbody>();
        movementSpeed = 20f;
        distanceFloor = 16f;
        // 16 × 1.5 gives 24.
        distanceFloor *= 1.5f;
    }
    IEnumerator f_FindMinDistanceTarget()
    {
        if (!isFindTarget)
        {
            isFindTarget = true;
            while (!thisBrain.isListAccessable)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(findDelay);
            isFindTarget = false;
        }
    }
    IEnumerator f_MovingToTarget()
    {
        rb = GetComponent<Rigidbody>();
        // Self minus target, multiplied by a negative speed, points at the target: self (0,0,0)
        // and target (0,0,10) give a force of (0,0,20) in ForceMode.Force.
        direction = transform.position - currentTarget.transform.position;
        rb.AddForce(direction.normalized * -movementSpeed);
        yield return new WaitForSeconds(0);
    }
    public override int f_GetInfluence()
    {
        StartCoroutine(f_FindMinDistanceTarget());
        if (currentTarget != null)
        {
            return 70;
        }
        else
        {
            return 30;
        }
    }

    public override void f_Action()
    {
        StartCoroutine(f_FindMinDistanceTarget());
        if (currentTarget != null)
        {
            StartCoroutine(f_MovingToTarget());
        }
    }
}
/// <summary>
/// Weight 80 with a target and 40 without; the push toward the target stays level.
/// </summary>
public class MoveToEntities : BaseInfluenceScript
{
    public float angle;
    public bool isFindTarget;
    public float movementSpeed;
    public Rigidbody rb;
    public Transform[] core_transform;
    public Vector3 direction;
    public GameObject currentTarget;
    public float distanceFloor;
    private Brain thisBrain;
    float findDelay;
    // Use this for initialization
    void Start()
    {
        findDelay = 2;
        thisBrain = GetComponent<Brain>();
        isFindTarget = false;
        rb = GetComponent<Rigidbody>();
        movementSpeed = 20f;
        distanceFloor = 10f;
        // 10 × 1.5 gives 15.
        distanceFloor *= 1.5f;
}
IEnumerator f_FindMinDistanceTarget()
    {
        if (!isFindTarget)
        {
            isFindTarget = true;
            while (!thisBrain.isListAccessable)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(findDelay);
            isFindTarget = false;
        }
    }
    IEnumerator f_MovingToTarget()
    {
        rb = GetComponent<Rigidbody>();
        direction = currentTarget.transform.position - transform.position; 
        // Dropping y before normalising keeps the push horizontal: an offset of (3,5,4) becomes
        // (0.6,0,0.8), giving a force of (12,0,16).
        direction = new Vector3(direction.x, 0, direction.z).normalized;
        rb.AddForce(direction * movementSpeed);
        yield return new WaitForSeconds(0f);
    }
    public override int f_GetInfluence()
    {
        StartCoroutine(f_FindMinDistanceTarget());
        if (currentTarget != null)
        {
            return 80;
        }
        else
        {
            return 40;
        }
    }

    public override void f_Action()
    {
        StartCoroutine(f_FindMinDistanceTarget());
        if (currentTarget != null)
        {
            StartCoroutine(f_MovingToTarget());
        }
    }
}
