/*
 * Mirrors the shared static flags onto this object's animator each frame: isStopped disables it
 * and isReversed plays it backward at speed -1.
 */
using UnityEngine;

public class FishController : MonoBehaviour {
	public static bool isStopped;
	public static bool isReversed;


	// Use this for initialization
	void Start () {
		isStopped = false;
		isReversed = false;
		GetComponent<Animator> ().enabled = true;
	}

	// Update is called once per frame
	void Update () {
		if (isStopped == true) {
			GetComponent<Animator> ().enabled = false;
		} 
		else {
			GetComponent<Animator> ().enabled = true;
		}
		if (isReversed == true) {
			GetComponent<Animator> ().speed = -1;
		} else {
			GetComponent<Animator>().speed = 1;
		}
	}
}
