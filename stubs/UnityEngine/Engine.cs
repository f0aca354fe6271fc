// Stand-in for the Unity engine (UnityEngine): the player loop, game time and randomness.
// Engine.Step(deltaTime) runs one frame on the enabled behaviours of active objects: Start before a
// behaviour's first frame, FixedUpdate, OnCollisionEnter for colliders whose bounds begin to overlap,
// Update, coroutines, LateUpdate. Engine.Clear() forgets every object and resets the time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int frame;
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void Clear () {
			objects.Clear();
			touching.Clear();
			frame = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
		}

		public static void Step (float deltaTime) {
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>()) {
				if (behaviour.enabled && !behaviour.started) {
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			// FixedUpdate runs once per Step in this stub; Unity runs it on its own fixed
			// timestep, zero or more times a frame.
			SendAll("FixedUpdate");
			Collide();
			SendAll("Update");
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>()) {
				// Coroutines of an inactive object are kept here and go on once it is active
				// again; Unity stops them on deactivation.
				foreach (Coroutine coroutine in behaviour.coroutines.ToArray()) {
					if (behaviour.coroutines.Contains(coroutine) && coroutine.IsDue && !coroutine.MoveNext()) {
						behaviour.coroutines.Remove(coroutine);
					}
				}
			}
			SendAll("LateUpdate");
		}

		internal static void Awake (Component component) {
			if (component is MonoBehaviour behaviour && !behaviour.awoken && behaviour.gameObject.activeInHierarchy) {
				behaviour.awoken = true;
				Send(behaviour, "Awake");
			}
		}

		internal static void AwakeAll (Transform transform) {
			foreach (Component component in transform.gameObject.components.ToArray()) {
				Awake(component);
			}
			foreach (Transform child in transform) {
				AwakeAll(child);
			}
		}

		private static void SendAll (string message) {
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>()) {
				if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy) {
					Send(behaviour, message);
				}
			}
		}

		private static void Send (MonoBehaviour behaviour, string message, params object[] args) {
			behaviour.GetType().GetMethod(message, flags)?.Invoke(behaviour, args);
		}

		private static void Collide () {
			List<Collider> colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					Vector3 gap = a.transform.position - b.transform.position, reach = a.extents + b.extents;
					// Enabled colliders collide here when their boxes overlap, with no Rigidbody
					// needed; Unity tests the real shapes and needs a Rigidbody.
					if (a.gameObject == b.gameObject || Math.Abs(gap.x) > reach.x || Math.Abs(gap.y) > reach.y || Math.Abs(gap.z) > reach.z) {
						continue;
					}
					now.Add((a, b));
					if (!touching.Contains((a, b))) {
						SendCollision(a.gameObject, b.gameObject);
						SendCollision(b.gameObject, a.gameObject);
					}
				}
			}
			touching = now;
		}

		private static void SendCollision (GameObject target, GameObject other) {
			foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList()) {
				Send(behaviour, "OnCollisionEnter", new Collision { gameObject = other });
			}
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Random {
		private static System.Random random = new System.Random();

		// the same seed gives the same run
		public static void InitState (int seed) {
			random = new System.Random(seed);
		}

		public static float Range (float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) {
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}
}
