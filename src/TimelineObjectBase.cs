using UnityEngine;

/// <summary>
/// Object that follows the timeline: each physics step calls the hook of the time status.
/// </summary>
public abstract class TimelineObjectBase : MonoBehaviour {
	public virtual void Awake() {
	}

	public virtual void FixedUpdate() {
		TimelineManager timeline = SingletonBase<TimelineManager>.Instance;
		if(timeline.IsStatusNormal()) {
			Play();
		}else if(timeline.IsStatusForwarding()) {
			Skip();
		}else if(timeline.IsStatusReversing()) {
			Reverse();
		}else if(timeline.IsStatusStopping()) {
			Stop();
		}
	}

	protected abstract void Reverse();
	protected abstract void Stop();
	protected abstract void Play();
	protected abstract void Skip();
}
