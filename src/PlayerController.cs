/*
 * Drives a party of animal objects held as children of this object. The child at
 * currentCharacterIndex is tagged CurrentPlayer and moved by keys, and the others trail it: a
 * timer samples the leader's position, and when the next child is distance away, a coroutine
 * slides the followers toward that sample plus an offset behind the last move. Q or the right
 * mouse button passes the lead to the next child, slides every child one slot, re-sorts the
 * sprites, reparents the camera and sends CharacterChanged to Enemy and Detector objects. One
 * static instance survives scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public float speed;
	public float distance;
	public Camera playerCamera;
	public float followOffset;
	public float updateOldPositionFrequency;

	private int currentCharacterIndex;
	private bool updatingPosition;
	private bool follow;
	private bool moveEnabled;
	private bool changeEnabled;
	private int charactersStillChanging;
	private Vector3 offset;
	private Vector3 oldFirstCharacterPosition;
	private IEnumerator followRoutine;
	public static PlayerController playerControllerInstance;

	// Awake is always called before any Start functions
	void Awake() {

		// A second copy, such as one in a newly loaded scene, re-alerts Detector objects through
		// the surviving instance and removes itself before its own Start can run.
		if (playerControllerInstance != null) {
			playerControllerInstance.ChangeCharacterAlert ("Detector");
			DestroyImmediate (gameObject);

		} else {
			ChangeCharacterAlert ("Detector");
			ChangeCharacterAlert ("Enemy");
			DontDestroyOnLoad (gameObject);
			playerControllerInstance = this;
		}
	}

	// Use this for initialization
	void Start () {
		follow = true;
		updatingPosition = false;
		moveEnabled = true;
		changeEnabled = true;
		currentCharacterIndex = 0;
		oldFirstCharacterPosition = transform.GetChild (currentCharacterIndex).transform.position;
		ChangeCharacterAlert ("Detector");
		ChangeCharacterAlert ("Enemy");
		InvokeRepeating ("UpdateOldCharacterPosition", 0, updateOldPositionFrequency);
		offset = new Vector3 (0, 0, 0);
	}
	
	// Update is called once per frame
	void Update () {
		if (changeEnabled) {
			if (Input.GetKeyDown(KeyCode.Q) || Input.GetMouseButtonDown(1)) {
				if (transform.childCount > 1) {
					// Switching needs a second child whose sprite is visible, so a hidden follower
					// blocks the change.
					if (transform.GetChild(1).GetComponent<SpriteRenderer> ().enabled == true) {
						ChangeCharacter ();
					}
				}
			}
		}
	}

	void FixedUpdate() {
		if (moveEnabled) {
			Move ();
		}
		// Followers catch up only when no slide is running and following is on; the gap is
		// measured against the last sampled leader position, not the live one.
		if (!updatingPosition && follow) {
			if (transform.childCount > 1 && transform.GetChild (1).GetComponent<SpriteRenderer> ().enabled == true) {
				if ((transform.GetChild (getNextIndex (currentCharacterIndex)).transform.position - oldFirstCharacterPosition).magnitude >= distance) {
					UpdatePosition ();
				}
			}
		}
	}

	void UpdateOldCharacterPosition() {
		// Sampling pauses during a slide so the followers' target spot stays fixed.
		if (!updatingPosition && follow) {
			oldFirstCharacterPosition = transform.GetChild (currentCharacterIndex).transform.position;
		}
	}

	void Move() {
		Rigidbody2D rigidBody = transform.GetChild (currentCharacterIndex).GetComponent<Rigidbody2D> ();
		AnimationControl ();
		// Keys are tested one by one, so two held keys move diagonally and the last matching key
		// sets offset: with W and D held, offset ends as (-followOffset,0,0).
		if (Input.GetKey (KeyCode.W) || Input.GetKey (KeyCode.UpArrow)) {
			MoveUp (rigidBody, speed);
		}
		if (Input.GetKey (KeyCode.S) || Input.GetKey (KeyCode.DownArrow)) {
			MoveDown (rigidBody, speed);
		}
		if (Input.GetKey (KeyCode.A) || Input.GetKey (KeyCode.LeftArrow)) {
			MoveLeft (rigidBody, speed);
		}
		if (Input.GetKey (KeyCode.D) || Input.GetKey (KeyCode.RightArrow)) {
			MoveRight (rigidBody, speed);
		}
	}

	void MoveRight(Rigidbody2D rigidBody, float speed) {
		// The transform is moved directly, without physics forces; inside FixedUpdate,
		// Time.deltaTime equals the fixed timestep.
		rigidBody.transform.position += Vector3.right * Time.deltaTime * speed;
		// The offset points opposite the move, so followers stop one followOffset behind the
		// leader.
		offset = new Vector3 (-followOffset, 0, 0);
	}

	void MoveLeft(Rigidbody2D rigidBody, float speed) {
		rigidBody.transform.position += Vector3.left * Time.deltaTime * speed;
		offset = new Vector3 (followOffset, 0, 0);
	}

	void MoveUp(Rigidbody2D rigidBody, float speed) {
		rigidBody.transform.position += Vector3.up * Time.deltaTime * speed;
		offset = new Vector3 (0, -followOffset, 0);
	}

	void MoveDown(Rigidbody2D rigidBody, float speed) {
		rigidBody.transform.position += Vector3.down * Time.deltaTime * speed;
		offset = new Vector3 (0, followOffset, 0);
	}

	void AnimationControl () {
		Animator animator = transform.GetChild (currentCharacterIndex).GetComponent<Animator> ();
		if (Input.GetKey (KeyCode.W) || Input.GetKey (KeyCode.UpArrow)) {
			animator.SetBool ("walkUp", true);
		} else {
			animator.SetBool ("walkUp", false);
		}
		if (Input.GetKey (KeyCode.S) || Input.GetKey (KeyCode.DownArrow)) {
			animator.SetBool ("walkDown", true);
		} else {
			animator.SetBool ("walkDown", false);
		}
		if (Input.GetKey (KeyCode.A) || Input.GetKey (KeyCode.LeftArrow)) {
			animator.SetBool ("walkLeft", true);
		} else {
			animator.SetBool ("walkLeft", false);
		}
		if (Input.GetKey (KeyCode.D) || Input.GetKey (KeyCode.RightArrow)) {
			animator.SetBool ("walkRight", true);
		} else {
			animator.SetBool ("walkRight", false);
		}
	}

	void UpdatePosition() {
		
		// With any child count other than two or three, no follow coroutine starts.
		if (transform.childCount == 2) {
			followRoutine = UpdatePosition2Animals ();
			StartCoroutine (followRoutine);
		}
		if (transform.childCount == 3) {
			followRoutine = UpdatePosition3Animals ();
			StartCoroutine (followRoutine);
		}
	}

	IEnumerator UpdatePosition2Animals() {
		updatingPosition = true;
		int secondPlayerIndex = getNextIndex (currentCharacterIndex);
		Vector3 secondPosition = transform.GetChild (secondPlayerIndex).transform.position;
		Vector3 animationDirection = (oldFirstCharacterPosition + offset - secondPosition).normalized;
		Animator animator = transform.GetChild (secondPlayerIndex).GetComponent<Animator> ();
		ActiveAnimation (animationDirection, animator);
		// Set the second animal to the position of the first one before the update
		float step = 0;
		// step grows by twice the frame time, so a slide lasts about half a second and ends with
		// step just under 1, a little short of the target.
		while (step < 1) {
			transform.GetChild (secondPlayerIndex).transform.position = Vector3.Lerp (secondPosition, oldFirstCharacterPosition + offset, step);
			step += Time.deltaTime * 2;
			yield return null;
		}
		DisableAnimation (animator);
		updatingPosition = false;
	}

	void ActiveAnimation(Vector3 direction, Animator animator) {
		if (direction.y < -0.5) {
			animator.SetBool ("walkDown", true);
		} 
		if (direction.y > 0.5) {
			animator.SetBool ("walkUp", true);
		}
		if (direction.y >= -0.5 && direction.y <= 0.5) {
			if (direction.x >= 0) {
				animator.SetBool ("walkRight", true);
			} else {
				animator.SetBool ("walkLeft", true);
			}
		}
	}

	void DisableAnimation(Animator animator) {
		animator.SetBool ("walkDown", false);
		animator.SetBool ("walkUp", false);
		animator.SetBool ("walkRight", false);
		animator.SetBool ("walkLeft", false);
	}

	IEnumerator UpdatePosition3Animals() {
		updatingPosition = true;
		int secondPlayerIndex = getNextIndex (currentCharacterIndex);
		int thirdPlayerIndex = getNextIndex (secondPlayerIndex);
		Vector3 secondPosition = transform.GetChild (secondPlayerIndex).transform.position;
		Vector3 thirdPosition = transform.GetChild (thirdPlayerIndex).transform.position;
		Vector3 secondCharacterAnimationDirection = (oldFirstCharacterPosition + offset - secondPosition).normalized;
		// The third follower aims at the second one's starting position, taken before this slide,
		// plus the same offset.
		Vector3 thirdCharacterAnimationDirection = (secondPosition + offset - thirdPosition).normalized;
		Animator secondPlayerAnimator = transform.GetChild (secondPlayerIndex).GetComponent<Animator> ();
		Animator thirdPlayerAnimator = transform.GetChild (thirdPlayerIndex).GetComponent<Animator> ();
		ActiveAnimation (secondCharacterAnimationDirection, secondPlayerAnimator);
		ActiveAnimation (thirdCharacterAnimationDirection, thirdPlayerAnimator);
		// Set the second animal to the position of the first one before the update
		// Set the third animal to the position of the second one
		float step = 0;
		while (step < 1) {
			transform.GetChild (secondPlayerIndex).transform.position = Vector3.Lerp (secondPosition, oldFirstCharacterPosition + offset, step);
			transform.GetChild (thirdPlayerIndex).transform.position = Vector3.Lerp (thirdPosition, secondPosition + offset, step);
			step += Time.deltaTime * 2;
			yield return null;
		}
		DisableAnimation (secondPlayerAnimator);
		DisableAnimation (thirdPlayerAnimator);
		updatingPosition = false;
	}

	/// <summary>
	/// Wraps around: with three children, index 0 gives 1, 1 gives 2 and 2 gives 0.
	/// </summary>
	int getNextIndex(int index) {
		if (index < transform.childCount - 1) {
			return index + 1;
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Every object with the tag receives the leader's Collider2D; SendMessage's default option
	/// logs an error if one of them has no CharacterChanged receiver.
	/// </summary>
	public void ChangeCharacterAlert(string tag) {
		GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag(tag);
		for (int i = 0; i < objectsWithTag.Length; i++) {
			objectsWithTag [i].SendMessage ("CharacterChanged", transform.GetChild (currentCharacterIndex).GetComponent<Collider2D>());
		}
	}

	/// <summary>
	/// Passes the lead without the sliding swap or any alerts and restarts the sorting orders at 7.
	/// </summary>
	public void ChangeCharacterCatch() {
		UpdateCharacterIndexAndTag ();
		UpdateCurrentCharacterImage ();
		UpdateCharactersSorting (7);
		UpdateplayerCamera ();
	}
		
	void ChangeCharacter() {
		// Input, movement and following stay off until every ChangePosition coroutine has
		// finished; the camera is moved to this object's parent first, so it is not carried by a
		// sliding child.
		moveEnabled = false;
		changeEnabled = false;
		follow = false;
		if (followRoutine != null) {
			StopCoroutine (followRoutine);
		}
		CancelInvoke ("UpdateOldCharacterPosition");
		// The old leader's sorting order is handed to the new leader, so the top of the draw order
		// keeps its value.
		int order = transform.GetChild (currentCharacterIndex).GetComponent<SpriteRenderer> ().sortingOrder;
		playerCamera.transform.parent = transform.parent;
		UpdateCharacterIndexAndTag ();
		UpdateCharactersPosition ();
		UpdateCharactersSorting (order);
		UpdateCurrentCharacterImage ();
		ChangeCharacterAlert ("Enemy");
		ChangeCharacterAlert ("Detector");
	}

	void UpdateCharacterIndexAndTag() {
		transform.GetChild (currentCharacterIndex).tag = "Player";

		if (currentCharacterIndex == transform.childCount - 1) {
			currentCharacterIndex = 0;
		} else {
			currentCharacterIndex++;
		}
		transform.GetChild (currentCharacterIndex).tag = "CurrentPlayer";
	}

	/// <summary>
	/// Child i+1 slides to child i's spot and child 0 to the last child's, so the new leader lands
	/// where the old one stood. With three children: 1 to 0's spot, 2 to 1's, 0 to 2's.
	/// charactersStillChanging counts the coroutines still running.
	/// </summary>
	void UpdateCharactersPosition() {
		charactersStillChanging = transform.childCount;
		int i;
		for (i = 0; i < transform.childCount - 1; i++) {
			StartCoroutine (ChangePosition (i + 1, transform.GetChild (i + 1).transform.position, transform.GetChild (i).transform.position));
		}
		StartCoroutine (ChangePosition (0, transform.GetChild (0).transform.position, transform.GetChild (i).transform.position));
	}

	void UpdateCharactersSorting(int initialOrder) {
		int order = initialOrder;
		// Orders fall by one going from the leader around the list. Example: initialOrder 7,
		// leader 1, three children gives child 1 = 7, child 2 = 6, child 0 = 5.
		for (int i = currentCharacterIndex; i < transform.childCount; i++) {
			transform.GetChild (i).GetComponent<SpriteRenderer> ().sortingOrder = order;
			order--;
		}
		for (int i = 0; i < currentCharacterIndex; i++) {
			transform.GetChild (i).GetComponent<SpriteRenderer> ().sortingOrder = order;
			order--;
		}
	}

	void UpdateCurrentCharacterImage() {
		GameObject.Find ("CurrentCharacter").SendMessage ("SetCurrentCharacterImage", transform.GetChild (currentCharacterIndex).name);
	}

	IEnumerator ChangePosition(int childIndex, Vector3 ini, Vector3 final) {
		updatingPosition = true;
		float step = 0;
		while (step < 1) {
			transform.GetChild (childIndex).transform.position = Vector3.Lerp(ini, final, step);
			// Here step advances by speed per second, so a swap takes 1/speed seconds; afterwards
			// the position is set exactly to final.
			step += Time.deltaTime * speed;
			yield return null;
		}
		transform.GetChild (childIndex).transform.position = final;
		charactersStillChanging--;

		// Only the last coroutine to finish re-attaches the camera, restarts sampling after half a
		// second and turns control back on.
		if (charactersStillChanging == 0) {
			UpdateplayerCamera ();
			InvokeRepeating ("UpdateOldCharacterPosition", 0.5f, updateOldPositionFrequency);
			updatingPosition = false;
			changeEnabled = true;
			moveEnabled = true;
			follow = true;
		}
	}

	void UpdateplayerCamera() {
		playerCamera.transform.parent = transform.GetChild (currentCharacterIndex).transform;
	}

	public void Follow(bool follow) {
		this.follow = follow;
	}

	public void ChangeEnabled(bool enabled) {
		changeEnabled = enabled;
	}

	public void MoveEnabled(bool enabled) {
		moveEnabled = enabled;
	}

	public void RestoreCharactersOrder() {
		UpdateCharactersSorting (7);
	}

}
