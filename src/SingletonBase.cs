using UnityEngine;

/// <summary>
/// Gives one component of the running scene as Instance, found when first asked for; once that
/// scene is gone, the next scene's component is found in its place.
/// </summary>
public class SingletonBase<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;

	public static T Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
