// Stand-in for Unity's engine (not Unity's code): objects, components, the transform hierarchy, prefabs and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objname = "";
		public virtual string name { get { return objname; } set { objname = value; } }

		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null); }
		public static bool operator == (Object a, Object b) { return ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !ReferenceEquals (a, b); }
		public override bool Equals (object o) { return ReferenceEquals (this, o); }
		public override int GetHashCode () { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this); }
		public override string ToString () { return name; }

		public static Object Instantiate (Object original)
		{
			GameObject src = original as GameObject;
			Engine.building++;
			Dictionary<object, object> map = new Dictionary<object, object> ();
			GameObject copy = CopyTree (src, null, map);
			foreach (KeyValuePair<object, object> p in map)
				if (p.Key is Component && !(p.Key is Transform))
					CopyFields ((Component)p.Key, (Component)p.Value, map);
			Engine.building--;
			Engine.Activate ();
			return copy;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = (GameObject)Instantiate (original);
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}

		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject (src.name);
			go.tag = src.tag;
			map [src] = go;
			map [src.transform] = go.transform;
			go.transform.SetParentLocal (parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform))
					map [c] = go.Attach ((Component)Activator.CreateInstance (c.GetType (), true));
			foreach (Transform child in src.transform.children)
				CopyTree (child.gameObject, go.transform, map);
			return go;
		}

		// the engine's own components keep all their state; a script keeps its public fields, as Unity serializes them
		static void CopyFields (Component from, Component to, Dictionary<object, object> map)
		{
			bool engine = from.GetType ().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType (); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engine || f.IsPublic) {
						object v = f.GetValue (from), mapped;
						f.SetValue (to, v != null && map.TryGetValue (v, out mapped) ? mapped : v);
					}
		}

		public static Object FindObjectOfType (Type type)
		{
			foreach (GameObject go in Engine.live.ToArray ()) {
				Component c = go.GetComponent (type);
				if (c != null)
					return c;
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool live;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = (Transform)Attach (new Transform ());
			Engine.Register (this);
		}

		internal Component Attach (Component c)
		{
			c.go = this;
			components.Add (c);
			return c;
		}

		public Component AddComponent (Type type)
		{
			Component c = Attach ((Component)Activator.CreateInstance (type, true));
			if (live)
				Engine.Send (c, "Awake");
			return c;
		}

		public Component AddComponent (string className) { return AddComponent (Engine.FindType (className)); }

		public Component GetComponent (Type type) { return components.FirstOrDefault (c => type.IsInstanceOfType (c)); }
		public Component GetComponent (string type) { return components.FirstOrDefault (c => c.GetType ().Name == type); }
		public T GetComponent<T> () where T : Component { return (T)GetComponent (typeof(T)); }

		public Component[] GetComponentsInChildren (Type type)
		{
			List<Component> all = new List<Component> ();
			Collect (transform, type, all);
			return all.ToArray ();
		}

		static void Collect (Transform t, Type type, List<Component> all)
		{
			all.AddRange (t.gameObject.components.Where (c => type.IsInstanceOfType (c)));
			foreach (Transform child in t.children)
				Collect (child, type, all);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public NetworkView networkView { get { return GetComponent<NetworkView> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }

		public static GameObject Find (string name) { return Engine.live.FirstOrDefault (g => g.name == name); }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.live.Where (g => g.tag == tag).ToArray (); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public AudioSource audio { get { return go.audio; } }
		public NetworkView networkView { get { return go.networkView; } }
		public Renderer renderer { get { return go.renderer; } }
		public Component GetComponent (Type type) { return go.GetComponent (type); }
		public Component GetComponent (string type) { return go.GetComponent (type); }
		public T GetComponent<T> () where T : Component { return go.GetComponent<T> (); }
		public Component[] GetComponentsInChildren (Type type) { return go.GetComponentsInChildren (type); }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		public void StartCoroutine (IEnumerator routine) { Engine.coroutines.Add (new KeyValuePair<MonoBehaviour, IEnumerator> (this, routine)); }
	}

	public class Transform : Component
	{
		Vector3 lpos = Vector3.zero;
		Quaternion lrot = Quaternion.identity;
		Transform up;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localScale = Vector3.one;

		internal void SetParentLocal (Transform p)
		{
			if (up != null)
				up.children.Remove (this);
			up = p;
			if (p != null)
				p.children.Add (this);
		}

		// like Unity, a new parent keeps the world position and rotation
		public Transform parent {
			get { return up; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				SetParentLocal (value);
				position = p;
				rotation = r;
			}
		}

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Quaternion localRotation { get { return lrot; } set { lrot = value; } }

		public Vector3 position {
			get { return up == null ? lpos : up.position + up.rotation * lpos; }
			set { lpos = up == null ? value : Quaternion.Inverse (up.rotation) * (value - up.position); }
		}

		public Quaternion rotation {
			get { return up == null ? lrot : up.rotation * lrot; }
			set { lrot = up == null ? value : Quaternion.Inverse (up.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Vector3 InverseTransformPoint (Vector3 p) { return Quaternion.Inverse (rotation) * (p - position); }

		public void LookAt (Transform target) { rotation = Quaternion.LookRotation (target.position - position); }
	}

	[AttributeUsage (AttributeTargets.Method)]
	public sealed class RPC : Attribute { }

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
