/*
 * A Brain behaviour that pushes the rigidbody toward currentTarget and hops while near the ground.
 * Both f_GetInfluence and f_Action start the throttled f_FindMinDistanceTarget. Influence is 20
 * with a target set and 1 otherwise, so against Walking's 15 the brain picks this script only
 * while there is a target. Speed is halved whenever it passes a cap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MoveToFood : BaseInfluenceScript {
    public bool isFindTarget;
    public Rigidbody rb;
    public Transform[] core_transform;
    public Vector3 direction;
    public float movementSpeed;
    public float jumpPower;
    public float distanceFloor;

    private Brain thisBrain;
    private float findDelay;

	private void Start() {
        thisBrain = GetComponent<Brain>();
        findDelay = 2.0f;
        rb = GetComponent<Rigidbody>();
        isFindTarget = false;
        movementSpeed = 0.3f;
        jumpPower = 0.5f;
        distanceFloor = 16.0f;
        // 16 times 1.5 gives a distance limit of 24.
        distanceFloor *= 1.5f;
    }

    
	IEnumerator f_FindMinDistanceTarget()
	{
        if (isFindTarget == false)
        {
            isFindTarget = true;
            // Holds isFindTarget until the Brain opens its selection window and then for findDelay
            // (2 s), so the repeated calls each step start no overlapping waits.
            while(thisBrain.isListAccessable == false)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(findDelay);
            isFindTarget = false;
        }
	}

    IEnumerator f_MovingToTargetWithLook() {
        rb = GetComponent<Rigidbody>();
        direction = currentTarget.transform.position - gameObject.transform.position;
        rb.AddForce(direction.normalized * movementSpeed, ForceMode.VelocityChange);
        yield return new WaitForSeconds(0.0f);
    }

	IEnumerator f_StartJumping()
    {
        // Jumps only below height 0.8, adding jumpPower as a direct velocity change on each call.
        if(transform.position.y < 0.8f)
        {
            rb = GetComponent<Rigidbody>();
            rb.AddForce(Vector3.up * jumpPower, ForceMode.VelocityChange);
            yield return new WaitForSeconds(0.0f);
        }
    }

    public override int f_GetInfluence() {
        StartCoroutine(f_FindMinDistanceTarget());
        if(currentTarget != null) return 20;
        else return 1;
    }

    public override void f_Action() {
        StartCoroutine(f_FindMinDistanceTarget());
        if (currentTarget != null)
        {
            StartCoroutine(f_MovingToTargetWithLook());
            StartCoroutine(f_StartJumping());

            // Halving caps runaway speed: a speed of 12 becomes 6 while chasing; without a target
            // the cap is 5.
            if (rb.velocity.magnitude > 10)
            {
                rb.velocity = new Vector3(rb.velocity.x / 2f,
                    rb.velocity.y / 2f, rb.velocity.z / 2f);
            }
        }
        else
        {
            if (rb.velocity.magnitude > 5)
            {
                rb.velocity = new Vector3(rb.velocity.x / 2f,
                    rb.velocity.y / 2f, rb.velocity.z / 2f);
            }
        }
    }

}
