using UnityEngine;

/// <summary>
/// Only pausing is supported; the animation never reverses.
/// </summary>
public class mushroomController : MonoBehaviour {
	public static bool isStopped;
	// Use this for initialization
	void Start () {
		isStopped = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (isStopped == true) {
			gameObject.GetComponent<Animator>().enabled = false;
		} 
		else {
			gameObject.GetComponent<Animator>().enabled = true;
		}

	}
}
