// Stand-in for the Unity engine (UnityEngine): the objects, components and behaviours that the project calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		// the components of type T on active objects, as Unity finds them
		public static T[] FindObjectsOfType<T> () {
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		internal readonly List<Component> components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// An undefined tag gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag (string tag) {
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		public bool CompareTag (string tag) {
			return this.tag == tag;
		}

		// Awake runs at once when the object is active, else when it becomes active
		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Engine.Awake(component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Activation here only runs Awake; Unity also calls OnEnable, and OnDisable on
		/// deactivation.
		/// </summary>
		public void SetActive (bool value) {
			activeSelf = value;
			Engine.AwakeAll(transform);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T> () {
			for (Transform tr = transform; tr != null; tr = tr.parent) {
				T component = tr.GetComponent<T>();
				if (component != null) {
					return component;
				}
			}
			return default;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		// runs the named IEnumerator method of this behaviour to its first yield, then once a frame
		// after Update whenever its wait is over
		public void StartCoroutine (string methodName) {
			Coroutine coroutine = new Coroutine(methodName, (IEnumerator)GetType().GetMethod(methodName, Engine.flags).Invoke(this, null));
			coroutines.Add(coroutine);
			if (!coroutine.MoveNext()) {
				coroutines.Remove(coroutine);
			}
		}

		public void StopCoroutine (string methodName) {
			coroutines.RemoveAll(c => c.name == methodName);
		}

		public void StopAllCoroutines () {
			coroutines.Clear();
		}
	}

	public class Coroutine {
		internal readonly string name;
		private readonly IEnumerator routine;
		private float resumeTime;
		private int yieldFrame;

		internal Coroutine (string name, IEnumerator routine) {
			this.name = name;
			this.routine = routine;
		}

		internal bool IsDue => Engine.frame > yieldFrame && Time.time >= resumeTime;

		internal bool MoveNext () {
			if (!routine.MoveNext()) {
				return false;
			}
			yieldFrame = Engine.frame;
			resumeTime = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : Time.time;
			return true;
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
}
