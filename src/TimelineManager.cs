using UnityEngine;

/// <summary>
/// Holds the time status the player chose: normal, fast-forward, reverse or stop. A change speeds
/// time up only for fast-forward and hands the status on to the controllers' static flags.
/// </summary>
public class TimelineManager : SingletonBase<TimelineManager> {
	//======================================
	// variables
	//======================================
	public enum Status {
		Normal,
		Forwarding,
		Reversing,
		Stopping,
	}
	private const float forwardTimeScale = 2f;

	private Status status;


	//======================================
	// methods
	//======================================
	void Awake() {
		ChangeStatus(Status.Normal);
	}

	/// <summary>
	/// Called by the scene's time buttons.
	/// </summary>
	public void ChangeStatus(Status next) {
		status = next;
		Time.timeScale = next == Status.Forwarding ? forwardTimeScale : 1f;

		bool stopping = next == Status.Stopping;
		bool reversing = next == Status.Reversing;
		BirdController.isStopping = BirdController2.isStopping = stopping;
		FishController.isStopped = RainController.isStopped = grassController.isStopped = stopping;
		lavaController.isStopped = mushroomController.isStopped = waterfallController.isStopped = stopping;
		BirdController.isReversed = BirdController2.isReversed = FishController.isReversed = reversing;
		RainController.isReversed = grassController.isReversed = reversing;
		lavaController.isReversed = waterfallController.isReversed = reversing;
		grassController.isForward = next == Status.Forwarding;
	}

	public bool IsStatusNormal() {
		return status == Status.Normal;
	}

	public bool IsStatusForwarding() {
		return status == Status.Forwarding;
	}

	public bool IsStatusReversing() {
		return status == Status.Reversing;
	}

	public bool IsStatusStopping() {
		return status == Status.Stopping;
	}
}
