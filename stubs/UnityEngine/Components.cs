// Stand-in for the Unity engine (UnityEngine): the built-in components that the project calls. Plain
// state only: no physics response, no rendering, no sound, no animation clips.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Rigidbody : Component {
		public bool isKinematic;

		public void MovePosition (Vector3 position) {
			transform.position = position;
		}
	}

	public class Collider : Component {
		public bool enabled = true;

		internal virtual Vector3 extents => Vector3.zero;

		// the point of the collider's world bounds nearest to the position
		public Vector3 ClosestPointOnBounds (Vector3 position) {
			Vector3 min = transform.position - extents, max = transform.position + extents;
			return new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
		}
	}

	public class CapsuleCollider : Collider {
		public float radius = 0.5f;
		public float height = 2f;
		// the capsule's axis: 0 x, 1 y, 2 z
		public int direction = 1;

		internal override Vector3 extents {
			get {
				Vector3 axis = transform.rotation * new Vector3(direction == 0 ? 1f : 0f, direction == 1 ? 1f : 0f, direction == 2 ? 1f : 0f);
				float half = Math.Max(height / 2f - radius, 0f);
				return new Vector3(Math.Abs(axis.x) * half + radius, Math.Abs(axis.y) * half + radius, Math.Abs(axis.z) * half + radius);
			}
		}
	}

	public class Collision {
		public GameObject gameObject { get; internal set; }
	}

	public class Sprite : Object {
	}

	public class SpriteRenderer : Component {
		public bool enabled = true;
		public Sprite sprite;
	}

	public enum AnimatorCullingMode {
		AlwaysAnimate,
		CullUpdateTransforms
	}

	// holds its parameters by hash; a trigger stays set until it is reset
	public class Animator : Behaviour {
		public AnimatorCullingMode cullingMode;
		private readonly Dictionary<int, int> parameters = new Dictionary<int, int>();

		public bool isInitialized => enabled && gameObject.activeInHierarchy;

		public static int StringToHash (string name) {
			int hash = 17;
			foreach (char c in name) {
				hash = hash * 31 + c;
			}
			return hash;
		}

		public void SetBool (int id, bool value) => parameters[id] = value ? 1 : 0;
		public bool GetBool (int id) => GetInteger(id) != 0;
		public void SetInteger (int id, int value) => parameters[id] = value;
		public int GetInteger (int id) => parameters.TryGetValue(id, out int value) ? value : 0;
		public void SetTrigger (int id) => SetBool(id, true);
		public void ResetTrigger (int id) => SetBool(id, false);

		// back to the default state: every parameter cleared
		public void Rebind () {
			parameters.Clear();
		}
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}
}
