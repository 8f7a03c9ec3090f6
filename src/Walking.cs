/*
 * A Brain behaviour with a constant influence of 15 that keeps pushing the rigidbody toward a
 * random point 20 units away on the horizontal plane. It re-rolls that point at most every 7 s and
 * halves the speed above 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Walking : BaseInfluenceScript {
	public Rigidbody rb;
	public float movementSpeed;
    public Vector3 currentLook;

    private bool isChangingDirection;
    private float rand;

	void Start()
	{
        isChangingDirection = false;
		rb = GetComponent<Rigidbody> ();
		movementSpeed = 0.3f;
		rand = Random.Range (0.0f, 360.0f);
		// An angle of 90 degrees gives cos 0 and sin 1, placing the point 20 units along +X from
		// the current position.
		currentLook = transform.position + Mathf.Cos (Mathf.Deg2Rad * rand) * Vector3.forward * 20
			+ Mathf.Sin (Mathf.Deg2Rad * rand) * Vector3.right * 20; 
	}

	IEnumerator f_MovingToTargetWithLook()
	{
        rb.AddForce((currentLook - transform.position).normalized * movementSpeed, ForceMode.VelocityChange);

        yield return new WaitForSeconds(0.0f);
	}

    IEnumerator f_ChangingWalkDirection()
    {
        // The flag stops the repeated starts from f_Action from re-rolling the direction until the
        // 7 s wait ends.
        if (isChangingDirection == false)
        {
            isChangingDirection = true;
            rand = Random.Range(0.0f, 360.0f);
            currentLook = transform.position + Mathf.Cos(Mathf.Deg2Rad * rand) * Vector3.forward * 20
                + Mathf.Sin(Mathf.Deg2Rad * rand) * Vector3.right * 20;   
            yield return new WaitForSeconds(7.0f);
            isChangingDirection = false;
        }
    }

	public override int f_GetInfluence() {
		return 15;
	}

	public override void f_Action() {
        StartCoroutine(f_ChangingWalkDirection());
        StartCoroutine(f_MovingToTargetWithLook());
        if (rb.velocity.magnitude > 3)
        {
            rb.velocity = new Vector3(rb.velocity.x / 2.0f,
                rb.velocity.y / 2.0f, rb.velocity.z / 2.0f);
        }
    }
}
