/*
 * Moves a guard each frame along a direction that is picked at random on a timer or on collision,
 * or, while chasing, re-aimed at a target once a second. Each new direction sets both a walking
 * animation trigger and the flashlight's z rotation; while patrolling the flashlight turns a
 * little per frame in a coroutine, while chasing it snaps. Chase and DontChase swap the repeating
 * invoke and change speed, and CharacterChanged or ChangeTarget replace the chased collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Guard : MonoBehaviour {

	/// <summary>
	/// flashlightRotationSpeed is the number of degrees added per frame by the turning coroutine;
	/// randomChangeDirectionFrequency is the number of seconds between random direction changes.
	/// </summary>
	public float defaultSpeed,flashlightRotationSpeed=15,randomChangeDirectionFrequency=3;
	public GameObject flashlight;

	// Private members
	private float speed;
	private bool collision;
	private Vector3 direction;
	private bool chasing;
	private bool updatingFlashlightRotation;
	private Vector3 oldPlayerPosition;
	private Collider2D target;
	private Animator animator;
	private IEnumerator flashlightRotation;

	// Use this for initialization
	void Start () {
		speed = defaultSpeed;
		collision = false;
		chasing = false;
		updatingFlashlightRotation = false;
		direction = new Vector3 (0, -1, 0);
		flashlight.transform.Rotate (0, 0, 180);
		animator = GetComponent<Animator> ();
		InvokeRepeating ("RandomChangeDirection", randomChangeDirectionFrequency, randomChangeDirectionFrequency);
	}
	
	// Update is called once per frame
	void Update () {
		Walk();
		// While touching something, a new random direction is picked every frame until the contact
		// ends.
		if (collision) {
			RandomChangeDirection ();
		}
	}

	 void OnCollisionEnter2D(Collision2D collision) {
		this.collision = true;
	}

	void OnCollisionExit2D(Collision2D collision) {
		this.collision = false;
	}

	public void Chase (Collider2D currentPlayer) {
		chasing = true;
		// CancelInvoke with no argument stops the random-direction timer before the chase timer
		// starts.
		CancelInvoke ();
		target = currentPlayer;
		// Each call multiplies the current speed, so two calls with no DontChase between them give
		// 2.25 times defaultSpeed.
		speed *= 1.5f;
		InvokeRepeating ("UpdateDirectionToChasePlayer", 0, 1);
	}

	void UpdateDirectionToChasePlayer() {
		direction = (target.transform.position - transform.position).normalized;
		UpdateFlashlightRotation ();
		UpdateAnimation ();
	}

	public void DontChase () {
		chasing = false;
		speed = defaultSpeed;
		CancelInvoke ();
		InvokeRepeating ("RandomChangeDirection", randomChangeDirectionFrequency, randomChangeDirectionFrequency);
	}

	void Walk () {
		Rigidbody2D rigidbody = GetComponent<Rigidbody2D> ();
		rigidbody.transform.position += direction * Time.deltaTime * speed;
	}

	void RandomChangeDirection () {
		while (true) {
			// Random.Range with int arguments excludes the upper bound, so each axis is -1, 0 or
			// 1; the loop retries only (0,0), which leaves eight directions.
			direction = new Vector3 (Random.Range (-1, 2), Random.Range (-1, 2), 0);
			if (direction.x != 0 || direction.y != 0) {
				break;
			}
		}
		UpdateFlashlightRotation ();
		UpdateAnimation ();
	}

	void UpdateAnimation () {
		if (direction.y < -0.5) {
			animator.SetTrigger ("walkDown");
		} 
		if (direction.y > 0.5) {
			animator.SetTrigger ("walkUp");
		}
		if (direction.y >= -0.5 && direction.y <= 0.5) {
			if (direction.x >= 0) {
				animator.SetTrigger ("walkRight");
			} else {
				animator.SetTrigger ("walkLeft");
			}
		}
	}

	void UpdateFlashlightRotation() {
		float finalRotation = 0;

		// Example: direction (1,-1,0) gives 180 + 45 = 225, (-1,0,0) gives 90 and (0,1,0) gives 0.
		if (direction.y < -0.5) {
			finalRotation += 180;
			finalRotation += direction.x * 45;
			// down
		} 
		if (direction.y > 0.5) {
			// top
			finalRotation -= direction.x * 45;
		}
		if (direction.y >= -0.5 && direction.y <= 0.5) {
			// right and left
			finalRotation -= direction.x * 90;
		}
		if (updatingFlashlightRotation) {
			StopCoroutine (flashlightRotation);
		}
		// Actual rotation = 0 <= x < 360
		float rotation = flashlight.transform.eulerAngles.z;
		if (!chasing) {
			flashlightRotation = UpdateFlashlightRotationSlowly (rotation, finalRotation);
			StartCoroutine (flashlightRotation);
		} else {
			flashlight.transform.eulerAngles = new Vector3 (0, 0, finalRotation);
		}
	}
		
	IEnumerator UpdateFlashlightRotationSlowly(float rotation,float finalRotation) {
		updatingFlashlightRotation = true;

		// The target is moved into 0..360 to match eulerAngles. If it lies more than 180 above the
		// current angle, it is shifted down by 360 and the loop counts down instead: from 10
		// toward 350 the target becomes -10. When the target is below the current angle, the loop
		// does not run and the final assignment sets it at once.
		if (finalRotation < 0) {
			finalRotation += 360;
		}
		int direction = 1;
		if (finalRotation - rotation > 180) {
			finalRotation -= 360;
			direction = -1;
		}
		// The angle may overshoot the target by up to one step; the assignment after the loop then
		// sets the exact value.
		while (finalRotation * direction > rotation * direction) {
			rotation = rotation + flashlightRotationSpeed * direction;
			flashlight.transform.eulerAngles = new Vector3 (0, 0, rotation);
			yield return null;
		}
		flashlight.transform.eulerAngles = new Vector3 (0, 0, finalRotation);
		updatingFlashlightRotation = false;
	}

	public void ChangeTarget(Collider2D target) {
		this.target = target;
	}

	public void CharacterChanged (Collider2D target) {
		this.target = target;
	}
}
