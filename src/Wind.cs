/*
 * Plays a frame-by-frame animation over its child objects' sprites at random intervals, following
 * the shared timeline. In normal or forward time an interval counts up to a random length between
 * intervalMin and intervalMax, then the frames play forward; reverse time counts the interval down
 * and plays frames backward. OnLastFrame and OnFirstFrame end a playthrough and pick the next
 * interval, so reversing past an interval's start replays an animation from its last frame. While
 * time is stopped neither branch runs and nothing changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Wind : MonoBehaviour {
	[SerializeField]
	private float animationDurationSec;
	[SerializeField]
	private float intervalMin;
	[SerializeField]
	private float intervalMax;

	private List<SpriteRenderer> sprites;
	private float thisIntervalSec;
	private float elapsedIntervalSec;
	private bool isPlayingAnime;
	private float animationElapsedSec;


	//======================================
	// setup
	//======================================
	void Awake() {
		InitSprites();
		InitInterval();
	}


	//======================================
	// update
	//======================================
	void Update() {
		UpdateAnimation();
	}


	//======================================
	// update process
	//======================================
	private void UpdateAnimation() {
		if (isPlayingAnime) {
			if (IsTimeProgressing()) {
				PlayAnimation();
			}else if (IsTimeReversing()) {
				PlayAnimationReverse();
			}
		} else {
			if(IsTimeProgressing()) {
				// Forward time is scaled by timeScale; reverse time is not.
				elapsedIntervalSec += Time.deltaTime * Time.timeScale;
			}else if(IsTimeReversing()) {
				elapsedIntervalSec -= Time.deltaTime;
			}

			// Starting playback resets the animation clock to 0 going forward or to the full
			// duration going backward, so frames begin at the matching end.
			if(IsTimeProgressing() && elapsedIntervalSec > thisIntervalSec) {
				animationElapsedSec = 0;
				PlayAnimation();
			}else if(IsTimeReversing() && elapsedIntervalSec < 0) {
				animationElapsedSec = animationDurationSec;
				PlayAnimationReverse();
			}
		}
	}


	//======================================
	// initialize
	//======================================
	private void InitSprites() {
		sprites = new List<SpriteRenderer>();
		
		foreach(Transform t in transform) {
			// Each child must carry a SpriteRenderer, since the result is used without a check.
			SpriteRenderer s = t.GetComponent<SpriteRenderer>();
			s.enabled = false;
			sprites.Add(s);
		}
	}

	private void InitInterval() {
		elapsedIntervalSec = 0;
		thisIntervalSec = GetNextInterval();
		isPlayingAnime = false;
	}


	//======================================
	// animation
	//======================================
	private void PlayAnimation() {
		isPlayingAnime = true;
		animationElapsedSec += Time.deltaTime * Time.timeScale;

		// At or past the duration the animation ends without drawing, leaving the last frame visible.
		if (animationElapsedSec >= animationDurationSec) {
			OnLastFrame();
			return;
		}
		
		DisableAllSprites();
		int index = ElapsedTimeToSpriteIndex(animationElapsedSec);
		EnableSpriteByIndex(index);
	}

	private void PlayAnimationReverse() {
		isPlayingAnime = true;
		animationElapsedSec -= Time.deltaTime;
		
		// Going below 0 ends the animation without drawing, leaving the first frame visible.
		if (animationElapsedSec < 0) {
			OnFirstFrame();
			return;
		}

		int index = ElapsedTimeToSpriteIndex(animationElapsedSec);
		DisableAllSprites();
		EnableSpriteByIndex(index);
	}

	private bool IsTimeProgressing() {
		return 
			SingletonBase<TimelineManager>.Instance.IsStatusNormal() ||
			SingletonBase<TimelineManager>.Instance.IsStatusForwarding();
	}

	private bool IsTimeReversing() {
		return SingletonBase<TimelineManager>.Instance.IsStatusReversing();
	}

	private bool IsTimeStopping() {
		return SingletonBase<TimelineManager>.Instance.IsStatusStopping();
	}


	private void OnFirstFrame() {
		if(!isPlayingAnime) {
			return;
		}

		if (IsTimeReversing()) {
			isPlayingAnime = false;
			thisIntervalSec = GetNextInterval();
			// Setting the elapsed time to the full new interval lets reverse time count down
			// through it from its end.
			elapsedIntervalSec = thisIntervalSec;
		}
	}


	private void OnLastFrame() {
		if (!isPlayingAnime) {
			return;
		}

		if (IsTimeProgressing()) {
			isPlayingAnime = false;
			elapsedIntervalSec = 0;
			// The new interval starts counting from 0 in forward time.
			thisIntervalSec = GetNextInterval();
		}
	}

	private float GetNextInterval() {
		// Each interval is a fresh random float between intervalMin and intervalMax.
		return Random.Range(intervalMin, intervalMax);
	}

	private int ElapsedTimeToSpriteIndex(float elapsedTime) {
		// Maps elapsed time onto frames, e.g. 0.5s of 1s over 4 sprites gives index 2.
		return Mathf.FloorToInt(elapsedTime / animationDurationSec * sprites.Count);
	}

	private void DisableAllSprites() {
		foreach(SpriteRenderer s in sprites) {
			s.enabled = false;
		}
	}

	private void EnableSpriteByIndex(int index) {
		sprites[index].enabled = true;
	}
}
