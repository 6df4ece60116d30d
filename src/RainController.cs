/*
 * Four rain transforms fall from this object's start position to a point 12 units below and wrap
 * back to the top, looping while time runs forward; while the shared isReversed flag is set they
 * rise and wrap from top to bottom instead. isStopped freezes them in place, and Start resets both
 * flags.
 */
using UnityEngine;

public class RainController : MonoBehaviour {
	public static bool isStopped;
	public static bool isReversed;

	public float speed = 1.5f;
	public Transform rain1;
	public Transform rain2;
	public Transform rain3;
	public Transform rain4;
	private Vector3 targetPos;
	private Vector3 originalPos;

	// Use this for initialization
	void Start () {
		isStopped = false;
		isReversed = false;
		originalPos = transform.position;
		// The loop spans 12 units; at speed 1.5 each drop moves 0.75 units per second, so one full
		// pass takes 16 seconds.
		targetPos = new Vector3 (transform.position.x, transform.position.y - 12, transform.position.z);
	}
	// Update is called once per frame
	void Update () {
		if (!isStopped &&!isReversed) {
			rain1.transform.position = Vector3.MoveTowards(rain1.transform.position, targetPos, Time.deltaTime * 0.5f *speed);
			rain2.transform.position = Vector3.MoveTowards(rain2.transform.position, targetPos, Time.deltaTime * 0.5f *speed);
			rain3.transform.position = Vector3.MoveTowards(rain3.transform.position, targetPos, Time.deltaTime * 0.5f *speed);
			rain4.transform.position = Vector3.MoveTowards(rain4.transform.position, targetPos, Time.deltaTime * 0.5f *speed);

			// Without Abs, a drop anywhere at or below the target wraps back to the top.
			if(rain1.transform.position.y - targetPos.y <= 0.01f){
				rain1.transform.position = originalPos;
			}
			if(rain2.transform.position.y - targetPos.y <= 0.01f){
				rain2.transform.position = originalPos;
			}
			if(rain3.transform.position.y - targetPos.y <= 0.01f){
				rain3.transform.position = originalPos;
			}
			if(rain4.transform.position.y - targetPos.y <= 0.01f){
				rain4.transform.position = originalPos;
			}
		}

		if (!isStopped && isReversed) {
			rain1.transform.position = Vector3.MoveTowards(rain1.transform.position, originalPos , Time.deltaTime * 0.5f *speed);
			rain2.transform.position = Vector3.MoveTowards(rain2.transform.position, originalPos, Time.deltaTime * 0.5f *speed);
			rain3.transform.position = Vector3.MoveTowards(rain3.transform.position, originalPos, Time.deltaTime * 0.5f *speed);
			rain4.transform.position = Vector3.MoveTowards(rain4.transform.position, originalPos, Time.deltaTime * 0.5f *speed);

			if(Mathf.Abs( rain1.transform.position.y - originalPos.y) <= 0.01f){
				// In reverse the wrap is mirrored: a drop reaching the top reappears at the
				// bottom.
				rain1.transform.position = targetPos;
			}
			if(Mathf.Abs(rain2.transform.position.y - originalPos.y) <= 0.01f){
				rain2.transform.position = targetPos;
			}
			if(Mathf.Abs(rain3.transform.position.y - originalPos.y) <= 0.01f){
				rain3.transform.position = targetPos;
			}
			if(Mathf.Abs(rain4.transform.position.y - originalPos.y) <= 0.01f){
				rain4.transform.position = targetPos;
			}
		}
	}
}
