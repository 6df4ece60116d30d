/*
 * A trigger that drops its parent CollapseBlock the first time the player enters it, but only
 * after the player has touched the block itself; isTriggered makes this happen at most once.
 */
using UnityEngine;

public class CollapseSwitch : MonoBehaviour {
	//======================================
	// variables
	//======================================
	[SerializeField]
	private GameObject parentBlock;

	private CollapseBlock collapseBlock;
	private bool isTriggered;


	//======================================
	// methods
	//======================================
	void Awake() {
		collapseBlock = parentBlock.GetComponent<CollapseBlock>();
	}

	//======================================
	// on event
	//======================================
	void OnTriggerEnter2D(Collider2D c) {
		if(c.CompareTag("Player") && !isTriggered) {
			if(collapseBlock.IsPlayerTouched()) {
				collapseBlock.BeginToFall();
				isTriggered = true;
			}
		}
	}
}
