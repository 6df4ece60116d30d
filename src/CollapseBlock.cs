/*
 * A block that, once BeginToFall is called, drops under gravity with its position computed from
 * elapsed fall time, so reversing the timeline lifts it back along the same curve. It lands by
 * colliding with the Ground layer or entering a trigger on Ground or one named Killzone, and
 * reversing time while landed returns it to the Falling state. It also records whether the player
 * has touched it, which CollapseSwitch checks before calling BeginToFall.
 */
using UnityEngine;

public class CollapseBlock : MonoBehaviour {
	//======================================
	// variables
	//======================================
	private float fallTimeElapsed;
	private enum State {
		Falling,
		OnGround,
	}
	private State state;

	private Vector3 initialPos;
	private bool isPlayerTouched;
	private bool isTriggered;


	private SoundEffectPlayer sePlayer;
	void Awake() {
		sePlayer = GetComponent<SoundEffectPlayer>();
	}


	//======================================
	// methods
	//======================================
	void Start() {
		initialPos = transform.position;
	}

	void Update() {
		if(!isTriggered) return;

		// While stopped, the fall clock and the position both stay frozen.
		if(SingletonBase<TimelineManager>.Instance.IsStatusStopping()) return;
		if(IsFalling()) {
			float moveAmount = Time.deltaTime;
			if(SingletonBase<TimelineManager>.Instance.IsStatusForwarding()) {
				// Forward time is scaled by timeScale while reverse time is not; clamping at 0
				// keeps a rewound block from rising above its start.
				moveAmount *= Time.timeScale;
			}else if(SingletonBase<TimelineManager>.Instance.IsStatusReversing()) {
				moveAmount *= -1;
			}
			fallTimeElapsed += moveAmount;
			fallTimeElapsed = Mathf.Clamp(fallTimeElapsed, 0, 999);
			ChangeYPos(CalcYPos());
		}else {
			if(OnGround()) {
				if(SingletonBase<TimelineManager>.Instance.IsStatusReversing())
					state = State.Falling;
			}
		}
	}

	private float CalcYPos() {
		float acceleration = Physics2D.gravity.y * rigidbody2D.gravityScale;
		// y = y0 + ½gt²: with gravity -9.81, gravityScale 1 and one second elapsed, the block sits
		// about 4.9 units below its start.
		return initialPos.y + (0.5f * acceleration * fallTimeElapsed * fallTimeElapsed);
	}

	private void ChangeYPos(float y) {
		transform.position = new Vector3(initialPos.x, y, initialPos.z);
	}

	private bool IsFalling() {
		return state == State.Falling;
	}

	private bool OnGround() {
		return state == State.OnGround;
	}

	//======================================
	// on event
	//======================================
	void OnCollisionStay2D(Collision2D c) {
		if(c.transform.CompareTag("Player")) {
			isPlayerTouched = true;
		}
		if(LayerMask.LayerToName(c.gameObject.layer) == "Ground") {
			state = State.OnGround;
		}
	}

	void OnTriggerEnter2D(Collider2D c) {
		if(LayerMask.LayerToName(c.gameObject.layer) == "Ground" || c.name == "Killzone") {
			state = State.OnGround;
		}
	}

	public void BeginToFall() {
		isTriggered = true;
		state = State.Falling;
		sePlayer.Play();
	}

	public bool IsPlayerTouched() {
		return isPlayerTouched;
	}
}
