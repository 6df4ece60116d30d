/*
 * A branch that grows along x while the timeline runs forward and retracts while it runs backward.
 * The head moves first, and each body segment moves only while it trails its predecessor by more
 * than 0.462 units, so segments start following one after another. Shrinking moves each segment
 * back until it reaches the position captured in Awake, where it snaps to that position. The
 * growth direction is fixed in Awake by which side of expandLimit the head starts on.
 */
using UnityEngine;
using System.Collections.Generic;

// 
// branch/head is timeline object
// 
public class Branch : MonoBehaviour {
	[SerializeField]
	private GameObject head;
	[SerializeField]
	private GameObject trunk;
	[SerializeField]
	private Transform expandLimit;
	[SerializeField]
	private List<GameObject> bodies;
	[SerializeField]
	private float speed;
	
	private Vector3 initialHeadPos;
	private bool expandToRight;
	private List<Vector3> initialPosList;
	private SoundEffectPlayer sePlayerExpand;
	private SoundEffectPlayer sePlayerShrink;

	
	void Awake() {
		initialHeadPos = head.transform.position;
		// A head left of the limit grows rightward; otherwise FixedUpdate negates moveAmount so
		// the same forward and reverse logic runs leftward.
		expandToRight = initialHeadPos.x < expandLimit.position.x;
		initialPosList = new List<Vector3>();
		for(int i = 0; i < bodies.Count; i++) {
			initialPosList.Add(bodies[i].transform.position);
		}

		// Sound players are matched by id; with no Expand or Shrink player found, the matching
		// field stays unset.
		foreach(SoundEffectPlayer sePlayer in GetComponents<SoundEffectPlayer>()) {
			if(sePlayer.SoundIdEquals("Expand")) {
				sePlayerExpand = sePlayer;
			}else if(sePlayer.SoundIdEquals("Shrink")) {
				sePlayerShrink = sePlayer;
			}
		}
	}


	void FixedUpdate() {
		float moveAmount = 0;
		
		// Forwarding is checked first; with neither status nor room to move, moveAmount stays 0
		// and nothing moves this step.
		if(SingletonBase<TimelineManager>.Instance.IsStatusForwarding() && CanGrow()) {
			moveAmount = speed * Time.deltaTime;
		}else if(SingletonBase<TimelineManager>.Instance.IsStatusReversing() && CanShrink()) {
			moveAmount = speed * Time.deltaTime * -1;
		}
		
		// For a leftward branch, forwarding at speed 2 with a 0.02s step gives +0.04, flipped here
		// to -0.04.
		if(!expandToRight) {
			moveAmount *= -1;
		}
		
		if(Mathf.Abs(moveAmount) > 0) {
			MoveHead(moveAmount);
			
			if(SingletonBase<TimelineManager>.Instance.IsStatusForwarding()) {
				ExpandBodies(moveAmount);
			}else {
				ShrinkBodies(moveAmount);
			}
		}
	}
	
	private bool CanGrow() {
		if(expandToRight) {
			return head.transform.position.x < expandLimit.position.x;
		}else {
			return expandLimit.position.x < head.transform.position.x;
		}
	}
	
	private bool CanShrink() {
		if(expandToRight) {
			return initialHeadPos.x < head.transform.position.x;
		}else {
			return head.transform.position.x < initialHeadPos.x;
		}
	}
	
	private void MoveHead(float moveAmount) {
		head.transform.position += new Vector3(moveAmount, 0);
	}
	
	private void ExpandBodies(float moveAmount) {
		bool moveFlag = false;
		for(int i = 0; i < bodies.Count; i++) {
			// The first segment follows the head; each later segment follows the one before it in
			// list order.
			GameObject predecessor = i == 0 ? head : bodies[i - 1];
			if(CanTrailToHead(predecessor, bodies[i])) {
				bodies[i].transform.position += new Vector3(moveAmount, 0);
				moveFlag = true;
			}
		}
		if(moveFlag) {
			sePlayerExpand.Play();
		}
	}
	
	private void ShrinkBodies(float moveAmount) {
		bool moveFlag = false;
		for(int i = 0; i < bodies.Count; i++) {
			// The snap test uses the sign of this object's x scale, not expandToRight, to decide
			// which side counts as past the start.
			if(transform.localScale.x >= 0 && bodies[i].transform.position.x <= initialPosList[i].x ||
			   transform.localScale.x <  0 && bodies[i].transform.position.x >= initialPosList[i].x) {
				bodies[i].transform.position = initialPosList[i];
			}else {
				bodies[i].transform.position += new Vector3(moveAmount, 0);
				moveFlag = true;
			}
		}
		// The shrink sound plays on every step in which at least one segment still moved.
		if(moveFlag) {
			sePlayerShrink.Play();
		}
	}
	
	private bool CanTrailToHead(GameObject predecessor, GameObject me) {
		return Mathf.Abs(predecessor.transform.position.x - me.transform.position.x) > 0.462f;
	}
	
	private bool AreOverlapWith(GameObject head, GameObject body) {
		return Mathf.Abs(head.transform.position.x - body.transform.position.x) < 0.02f;
	}
}
