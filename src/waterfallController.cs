using UnityEngine;

/// <summary>
/// Runs the waterfall animator forward normally, disables it while the shared isStopped flag is
/// set, and plays it backward at speed -1 while isReversed is set, keeping it disabled if time is
/// also stopped.
/// </summary>
public class waterfallController : MonoBehaviour {
	public static bool isStopped;
	public static bool isReversed;
	private float runningTime;
	// Use this for initialization
	void Start () {
		isStopped = false;
		isReversed = false;
		runningTime = 1.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (isStopped == false && isReversed == false) {
				gameObject.GetComponent<Animator> ().enabled = true;
				GetComponent<Animator> ().speed = 1;
		} 
		if(isStopped == true){
			
				gameObject.GetComponent<Animator> ().enabled = false;
		}

		if(isReversed == true){
			gameObject.GetComponent<Animator> ().enabled = !isStopped;
			GetComponent<Animator>().speed = -1;
		}
	}
}
