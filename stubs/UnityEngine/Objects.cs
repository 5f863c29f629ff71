// A stand-in for the Unity engine, not Unity itself: the scene's objects, components and hierarchy,
// with only the members that the game's scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }
	}

	public class GameObject : Object {
		/// <summary>
		/// Any string is taken as a tag in this stub; Unity throws when a tag not defined in the
		/// project is assigned.
		/// </summary>
		public string tag = "Untagged";
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal readonly List<Component> components = new List<Component> ();
		internal bool live = true;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Host.objects.Add (this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			if (live && component is MonoBehaviour behaviour) {
				Host.Wake (behaviour, true);
			}
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SetActive (bool value) {
			activeSelf = value;
			Host.Refresh (this);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Host.objects.Where (o => o.tag == tag && o.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public bool CompareTag (string tag) {
			return gameObject.tag == tag;
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		public T[] GetComponents<T> () {
			return gameObject.components.OfType<T> ().ToArray ();
		}

		public T GetComponentInChildren<T> () {
			return GetComponentsInChildren<T> ().FirstOrDefault ();
		}

		// Depth first, this object included, inactive objects skipped.
		public T[] GetComponentsInChildren<T> () {
			if (!gameObject.activeInHierarchy) {
				return new T[0];
			}
			return GetComponents<T> ().Concat (transform.children.SelectMany (c => c.GetComponentsInChildren<T> ())).ToArray ();
		}

		public T GetComponentInParent<T> () {
			T found = GetComponent<T> ();
			return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T> ();
		}
	}

	// Positions are world positions: the parent's plus localPosition; rotation and scale do not move children.
	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent { get; private set; }
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public int childCount => children.Count;

		public Transform GetChild (int index) {
			return children [index];
		}

		public int GetSiblingIndex () {
			return parent == null ? 0 : parent.children.IndexOf (this);
		}

		public void SetParent (Transform newParent) {
			Vector3 world = position;
			parent?.children.Remove (this);
			parent = newParent;
			newParent?.children.Add (this);
			position = world;
			Host.Refresh (gameObject);
		}
	}

	public class Behaviour : Component {
		/// <summary>
		/// This is a plain field here, so setting it calls no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine) {
			Host.StartCoroutine (this, routine);
		}
	}
}
