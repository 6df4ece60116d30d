/*
 * A trigger that starts its parent CollapseBlock2 falling the first time the player enters it, but
 * only after the player has touched the block; isTriggered limits this to once.
 */
using UnityEngine;

public class CollapseSwitch2 : MonoBehaviour {
	//======================================
	// variables
	//======================================
	[SerializeField]
	private GameObject parentBlock;
	
	private CollapseBlock2 collapseBlock;
	
	private bool isTriggered;
	
	
	//======================================
	// methods
	//======================================
	void Awake() {
		collapseBlock = parentBlock.GetComponent<CollapseBlock2>();
	}
	
	//======================================
	// on event
	//======================================
	void OnTriggerEnter2D(Collider2D c) {
		if(c.CompareTag("Player") && !isTriggered) {
			if(collapseBlock.IsPlayerTouched()) {
				collapseBlock.StartFalling();
				isTriggered = true;
			}
		}
	}
}
