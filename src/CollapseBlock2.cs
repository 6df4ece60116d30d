using UnityEngine;

/// <summary>
/// A falling block driven by its timeline base class: Play, Skip and Reverse advance or rewind a
/// timer, and FixedUpdate turns that timer into a parabolic drop from the start position. Start
/// raycasts up to 100 units down for a Ground collider to bound the fall. StartFalling, called by
/// CollapseSwitch2, begins the fall once.
/// </summary>
public class CollapseBlock2 : TimelineObjectBase {
	// ------------------------------
	private enum ICICLE_STATUS {
		ICICLE_STATUS_IDLE,
		ICICLE_STATUS_FALLING,
	};

	private ICICLE_STATUS	status;

	Transform self;
	Transform target;
	Vector3 startPos;
	float	acceleration;
	[SerializeField]
	float	speedRate = 0.5f;
	[SerializeField]
	float	diffY = 0.35f;

	float	maxTime;
	float	timer;
	bool isPlayerTouched;



	private SoundEffectPlayer sePlayer;
	public override void Awake() {
		base.Awake();
		sePlayer = GetComponent<SoundEffectPlayer>();
	}

	//------------------------------
	void Start () {
		self = GetComponent<Transform>();
		startPos = self.position;
		acceleration = Physics2D.gravity.y;
		
		int layerMask = 1 << LayerMask.NameToLayer("Ground");
		RaycastHit2D res = Physics2D.Raycast(self.position, -Vector2.up, 100.0f, layerMask);

		if(res.collider != null) {
			target = res.transform;
			// maxTime is the timer value where the drop reaches the ground's y plus diffY: ground
			// 4 below, diffY 0.35 and gravity -9.81 give sqrt(3.65/9.81) ≈ 0.61, divided by 0.5,
			// about 1.22 seconds.
			maxTime = Mathf.Sqrt((target.position.y - startPos.y + diffY) / acceleration) / speedRate;
		}
		timer = 0.0f;
		status = ICICLE_STATUS.ICICLE_STATUS_IDLE;
	}

	//------------------------------
	public override void FixedUpdate () {

		// With no ground hit in Start, target stays null and the block never moves.
		if(target == null) {
			return;
		}

		base.FixedUpdate();

		switch (status) {
		case ICICLE_STATUS.ICICLE_STATUS_IDLE:
			break;
		case ICICLE_STATUS.ICICLE_STATUS_FALLING:
			Falling();
			break;
		}
	}

	protected override void Reverse () {
		timer -= Time.deltaTime;
	}
	
	protected override void Stop(){
		
	}
	
	protected override void Play(){
		timer += Time.deltaTime;

	}
	
	protected override void Skip(){
		timer += Time.deltaTime;

	}
	
	// ------------------------------
	public void StartFalling() {
		// Only the idle state accepts the call, so repeated triggers neither restart the fall nor
		// replay the sound.
		if (status != ICICLE_STATUS.ICICLE_STATUS_IDLE) {
			return;
		}
		status = ICICLE_STATUS.ICICLE_STATUS_FALLING;
		timer = 0.0f;
		sePlayer.Play();
	}

	// ------------------------------
	private void Falling() {
		// Clamping holds the drop between the start at timer 0 and the ground at maxTime.
		timer = Mathf.Clamp(timer, 0, maxTime);
		float t = timer * speedRate;
		self.position = new Vector3(startPos.x, startPos.y + acceleration * t * t, startPos.z);
	}

	public bool IsPlayerTouched() {
		return isPlayerTouched;
	}

	void OnCollisionStay2D(Collision2D c) {
		if(c.transform.CompareTag("Player")) {
			isPlayerTouched = true;
		}
	}
}
