// Stand-in for the Unity engine's objects, components and transforms: only what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool dead;
		// Like Unity, a destroyed object, or a component of one, tests false.
		public static implicit operator bool(Object o) => o is not null && !(o is Component c ? c.gameObject : o).dead;

		/// <summary>
		/// Unlike Unity, only the object's own components are copied, and shallowly. Children are
		/// left out, and reference fields such as lists stay shared with the original.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var g = original as GameObject ?? ((Component)original).gameObject;
			var c = new GameObject(g.name + "(Clone)") { tag = g.tag, layer = g.layer };
			c.transform.position = position;
			c.transform.rotation = rotation;
			c.transform.localScale = g.transform.localScale;
			foreach (var k in g.comps) {
				var n = (Component)k.MemberwiseClone();
				n.gameObject = c;
				n.started = false;
				c.comps.Add(n);
			}
			Engine.Log("spawned " + c.name);
			return original is GameObject ? c : c.GetComponent(original.GetType());
		}

		public static void Destroy(GameObject g) => Engine.doomed.Add(g);
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> comps = new();

		// A prefab is a template that is not in the running scene.
		public GameObject(string name, bool prefab = false) {
			this.name = name;
			transform = new Transform { gameObject = this };
			if (!prefab) Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			comps.Add(c);
			return c;
		}
		public Component GetComponent(Type t) => comps.Find(t.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Camera camera => GetComponent<Camera>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();

		/// <summary>
		/// A method that no component has is skipped silently here. Unity's default SendMessage
		/// reports an error when nothing receives it.
		/// </summary>
		public void SendMessage(string method, object arg = null) {
			foreach (var c in comps.ToArray()) Engine.Call(c, method, arg);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool started;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Animation animation => gameObject.animation;
		public AudioSource audio => gameObject.audio;
		public Camera camera => gameObject.camera;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });
		public void StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}

	public enum Space { World, Self }

	public class Transform : Component {
		Vector3 pos;
		Transform up;
		internal List<Transform> children = new();
		/// <summary>
		/// Setting rotation here turns only this transform; Unity also turns and moves its
		/// children.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Moving a transform moves its children by the same amount.
		public Vector3 position {
			get => pos;
			set { var d = value - pos; pos = value; foreach (var c in children) c.position += d; }
		}
		public Transform parent {
			get => up;
			set { up?.children.Remove(this); up = value; value?.children.Add(this); }
		}
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public void LookAt(Vector3 point) => forward = point - pos;
		public void Rotate(Vector3 eulers, Space relativeTo) => rotation = relativeTo == Space.World ? Quaternion.Euler(eulers) * rotation : rotation * Quaternion.Euler(eulers);
	}
}
