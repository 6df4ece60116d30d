/*
 * A bird that keeps flying toward a right-hand marker and, after waiting there, jumps back to the
 * left-hand marker to fly the same path again. The shared static flags pause its animator while
 * isStopping is set or send it back toward the left marker while isReversed is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BirdController2 : MonoBehaviour {
	
	public static bool isStopping;
	public static bool isReversed;
	
	public float speed = 3;
	public float waitingTime = 2;
	public GameObject leftPosition;
	public GameObject rightPosition;
	
	private Vector3 rightPos;
	private Vector3 leftPos;
	private Vector3 target;
	private bool isWaiting;
	
	// Use this for initialization
	void Start () {
		target = transform.position;
		isReversed = false;
		isStopping = false;
		
		leftPos = leftPosition.transform.position;
		rightPos = rightPosition.transform.position;

		// Only a bird starting right of the right marker gets its rotation reset to zero.
		if (transform.position.x > rightPos.x) {
			transform.eulerAngles = new Vector3(0 ,0,0);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if (isReversed == false && isStopping == false) {
			gameObject.GetComponent<Animator>().enabled = true;
			// MoveTowards stops exactly on rightPos, so the bird stays there until repeatFlying
			// moves it.
			transform.position = Vector3.MoveTowards(transform.position, 
			                                         rightPos, 
			                                         Time.deltaTime * 0.5f * speed);
		}
		if (isReversed == true && isStopping == false) {
			gameObject.GetComponent<Animator>().enabled = true;
			
			transform.position = Vector3.MoveTowards(transform.position, 
			                                         leftPos, 
			                                         Time.deltaTime * 0.5f * speed);
		}
		// One wait starts on reaching the marker, however many frames the bird spends there.
		if (!isWaiting && Mathf.Abs (transform.position.x - rightPos.x) <= 0.01f) {
			isWaiting = true;
			StartCoroutine (repeatFlying ());
		}
		if(isStopping == true) {
			gameObject.GetComponent<Animator>().enabled = false;
		}
	}
	
	/// <summary>
	/// After waitingTime seconds, 2 by default, this moves the bird to leftPos and clears isWaiting
	/// so the next arrival can start another wait.
	/// </summary>
	IEnumerator repeatFlying() {
		
		yield return new WaitForSeconds(waitingTime);
		transform.position = leftPos;		
		isWaiting = false;
		
	}
}
