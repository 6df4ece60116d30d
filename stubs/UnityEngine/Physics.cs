// Stand-in for the Unity engine, not Unity's code: 2D colliders, contacts' arguments and the raycast.
using System.Linq;

namespace UnityEngine {
	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	/// <summary>
	/// An axis-aligned box of size centred on its object's position.
	/// </summary>
	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);

		internal float Min(bool y) {
			return (y ? transform.position.y - size.y / 2 : transform.position.x - size.x / 2);
		}

		internal float Max(bool y) {
			return (y ? transform.position.y + size.y / 2 : transform.position.x + size.x / 2);
		}
	}

	public class Rigidbody2D : Component {
		public float gravityScale = 1;
	}

	public class Collision2D {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);

		/// <summary>
		/// Hits the nearest enabled box of the mask's layers that the ray meets within distance.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			RaycastHit2D hit = new RaycastHit2D();
			foreach(BoxCollider2D box in Engine.Colliders().Where(b => (layerMask & 1 << b.gameObject.layer) != 0)) {
				float near = 0, far = distance;
				if(Slab(origin.x, direction.x, box.Min(false), box.Max(false), ref near, ref far) &&
				   Slab(origin.y, direction.y, box.Min(true), box.Max(true), ref near, ref far)) {
					distance = near;
					hit.collider = box;
				}
			}
			return hit;
		}

		/// <summary>
		/// Narrows [near, far] to the part of the ray between lo and hi on one axis.
		/// </summary>
		static bool Slab(float origin, float direction, float lo, float hi, ref float near, ref float far) {
			if(direction == 0) {
				return lo <= origin && origin <= hi;
			}
			float a = (lo - origin) / direction, b = (hi - origin) / direction;
			near = System.Math.Max(near, System.Math.Min(a, b));
			far = System.Math.Min(far, System.Math.Max(a, b));
			return near <= far;
		}
	}

	/// <summary>
	/// Unity's built-in layer names and the project's own user layer 8, "Ground".
	/// </summary>
	public static class LayerMask {
		private static string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Ground" };

		public static string LayerToName(int layer) {
			return layer < names.Length ? names[layer] ?? "" : "";
		}

		public static int NameToLayer(string name) {
			return System.Array.IndexOf(names, name);
		}
	}
}
