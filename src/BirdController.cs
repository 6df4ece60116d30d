/*
 * A perched bird that takes off when the player lingers in its trigger, flies toward one of two
 * marker objects on the side away from the player, and flies back to its perch while the shared
 * isReversed flag is set. The static isStopping and isReversed flags are shared by every instance
 * and reset in each Start, so whichever instance starts last clears them. Start must capture the
 * markers and perch before Update moves anything. OnTriggerStay2D sets canFly and clears
 * isStaying, which opens Update's movement branch on the following frames.
 */
using UnityEngine;

public class BirdController : MonoBehaviour {
	/// <summary>
	/// Shared across all birds; while true, Update freezes both animators and none of the movement
	/// branches run.
	/// </summary>
	public static bool isStopping;
	public static bool isReversed;

	private bool isStaying = true;
	public float speed = 3;

	public GameObject idlingBird;
	public GameObject flyingBird;
	public GameObject leftDes;
	public GameObject rightDes;

	private Vector3 rightPos;
	private Vector3 leftPos;

	private Vector3 destination;
	private Vector3 target;
	void Start () {
		canFly = false;
		isStaying = true;
		isStopping = false;
		isReversed = false;

		leftPos = leftDes.transform.position;
		rightPos = rightDes.transform.position;
		// The starting position is kept as the perch that the reverse branch flies back to.
		target = transform.position;
		destination = rightPos;

		idlingBird.GetComponent<SpriteRenderer> ().enabled = true;
		idlingBird.GetComponent<BoxCollider2D> ().enabled = true;
		flyingBird.SetActive (false);
	}

	private bool canFly;
	// Update is called once per frame
	void Update () {

		if (!canFly && !isStopping&& !isReversed) {
			idlingBird.GetComponent<Animator>().enabled = true;
		}

		if (canFly && !isStaying && !isStopping && !isReversed) {
				flyingBird.GetComponent<Animator>().enabled = true;
				isStopping = false;
				isStaying = false;
				// Speed is halved, so with the default speed 3 the bird covers 1.5 units per
				// second.
				transform.position = Vector3.MoveTowards (transform.position, 
				                                          destination, 
				                                          Time.deltaTime * 0.5f * speed);
		}

		if (isReversed == true && !isStopping) {
			idlingBird.GetComponent<Animator>().enabled = true;
			flyingBird.GetComponent<Animator>().enabled = true;
			isStopping = false;
			transform.position = Vector3.MoveTowards(transform.position, 
		                                          target, 
		                                          Time.deltaTime * 0.5f * speed);
			// Landing is judged on x alone within 0.01 units; setting isStaying closes the forward
			// branch until the player triggers another take-off.
			if (Mathf.Abs (transform.position.x - target.x) <= 0.01f) {
				isStaying = true;
				flyingBird.SetActive(false);
				idlingBird.SetActive(true);
				idlingBird.GetComponent<SpriteRenderer> ().enabled = true;
				idlingBird.GetComponent<BoxCollider2D> ().enabled = true;
			}
		}
		if(isStopping == true) {
			idlingBird.GetComponent<Animator>().enabled = false;
			flyingBird.GetComponent<Animator>().enabled = false;
		
		}
	}
	
	void OnTriggerStay2D(Collider2D coll){
		// Take-off needs the bird perched, time running and the collider tagged Player.
		if (coll.gameObject.tag == "Player" && !isStopping  && isStaying && !isReversed) {
			idlingBird.GetComponent<SpriteRenderer> ().enabled = false;
			idlingBird.GetComponent<BoxCollider2D> ().enabled = false;
			idlingBird.SetActive (false);
			flyingBird.SetActive (true);
		
			// calculate flying bird flyto direction
			if (coll.gameObject.transform.position.x < gameObject.transform.position.x) {
					destination = rightPos;
					transform.eulerAngles = new Vector3(0 ,0,0);
			} else {
					destination = leftPos;
					transform.eulerAngles = new Vector3(0 ,180,0);
				}
			canFly = true;
			isStaying = false;
		}
	}

}
