using UnityEngine;

/// <summary>
/// One sound effect, known by its id, played through the object's AudioSource; several may share
/// one object. A clip that is still playing is not restarted.
/// </summary>
public class SoundEffectPlayer : MonoBehaviour {
	[SerializeField]
	private string soundId;
	[SerializeField]
	private AudioClip clip;

	private AudioSource source;

	void Awake() {
		source = GetComponent<AudioSource>();
	}

	public bool SoundIdEquals(string id) {
		return soundId == id;
	}

	public void Play() {
		if(source.isPlaying && source.clip == clip) {
			return;
		}
		source.clip = clip;
		source.Play();
	}
}
