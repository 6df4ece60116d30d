// Stand-in for the Unity engine, not Unity's code: objects, components and the ones the scripts use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// Base of everything in a scene. A destroyed object (the last scene's) compares equal to null.
	/// </summary>
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		public static T FindObjectOfType<T>() where T : Object {
			return Engine.Active<T>().FirstOrDefault();
		}

		static bool Dead(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			return Dead(a) ? Dead(b) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		public Transform transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public bool CompareTag(string t) {
			return gameObject.tag == t;
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() {
			return gameObject.components.OfType<T>().ToArray();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}
	}

	/// <summary>
	/// Position is world space; a child keeps its offset from its parent. Enumerates the children.
	/// </summary>
	public class Transform : Component, IEnumerable {
		private Transform parentTransform;
		private Vector3 localPosition;
		private List<Transform> children = new List<Transform>();
		public Vector3 eulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				parentTransform = value;
				value.children.Add(this);
				position = world;
			}
		}

		public IEnumerator GetEnumerator() {
			return children.GetEnumerator();
		}
	}

	/// <summary>
	/// Plays at speed while enabled: time is the playback position the host advances each frame.
	/// </summary>
	public class Animator : Behaviour {
		public float speed = 1;
		public float time;
	}

	public class SpriteRenderer : Behaviour {
	}

	/// <summary>
	/// Missing sound art: a blank clip of a length.
	/// </summary>
	public class AudioClip : Object {
		public float length;
	}

	/// <summary>
	/// Plays its clip for the clip's length in real time; plays counts the starts.
	/// </summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public int plays;
		private float startedAt;

		public bool isPlaying {
			get { return plays > 0 && clip != null && Time.unscaledTime - startedAt < clip.length; }
		}

		public void Play() {
			startedAt = Time.unscaledTime;
			plays++;
		}
	}

	public class SerializeField : System.Attribute {
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
