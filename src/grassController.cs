using UnityEngine;

/// <summary>
/// Grows the grass animation while the shared isForward flag is set and ungrows it while isReversed
/// is set, using grownTime to stop near 1.1 seconds of growth at the top and 0 at the bottom. With
/// neither flag set the animator is paused at speed 0.
/// </summary>
public class grassController : MonoBehaviour {
	public static bool isStopped;
	public static bool isReversed;
	public static bool isForward;

	private float grownTime;

	// Use this for initialization
	void Start () {
		isStopped = false;
		isReversed = false;
		GetComponent<Animator>().speed = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (isReversed == false && isForward == false) {
			GetComponent<Animator>().speed = 0f;
		}
		if (isReversed == true && grownTime >= 0f) {
			grownTime -= Time.deltaTime;
			GetComponent<Animator>().speed = -1;
			if (grownTime < 0f) {
				GetComponent<Animator>().speed = 0;
			}
		}
		if (isForward == true && grownTime < 1.1f) {
			grownTime += Time.deltaTime;
			GetComponent<Animator>().speed = 1;
			if (grownTime >= 1.1f) {
				GetComponent<Animator>().speed = 0;
			}
		}
	}
}
