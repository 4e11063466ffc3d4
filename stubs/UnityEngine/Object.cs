// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform. A plain version of what the game calls; Engine.cs runs the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool destroyed;
		public virtual string name { get; set; }

		internal virtual bool alive { get { return !destroyed; } }

		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || !a.alive, bNull = (object)b == null || !b.alive;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return o != null; }
		public override bool Equals (object o) { return o is Object other && this == other; }
		public override int GetHashCode () { return id; }

		public static void Destroy (Object obj) { Engine.Destroy (obj, 0); }
		public static void Destroy (Object obj, float delay) { Engine.Destroy (obj, delay); }

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// A Material, Texture or any other Object that is neither GameObject nor Component
			// throws a NullReferenceException here, while Unity's Instantiate copies such assets.
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object> ();
			GameObject copy = source.Copy (null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component c && !(c is Transform))
					Remap (c, map);
			Engine.Activate (copy);
			return (T)(original is GameObject ? copy : map [original]);
		}

		// References inside the copied hierarchy are pointed at the copy, as Unity does.
		static void Remap (Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType (); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue (c);
					if (v is Object o && map.ContainsKey (o))
						f.SetValue (c, map [o]);
					else if (v is Array a && typeof(Object).IsAssignableFrom (a.GetType ().GetElementType ())) {
						Array n = (Array)a.Clone ();
						for (int i = 0; i < n.Length; i++)
							if (n.GetValue (i) is Object e && map.ContainsKey (e))
								n.SetValue (map [e], i);
						f.SetValue (c, n);
					} else if (v is IList l && v.GetType ().IsGenericType && typeof(Object).IsAssignableFrom (v.GetType ().GetGenericArguments () [0])) {
						IList n = (IList)Activator.CreateInstance (v.GetType ());
						foreach (object e in l)
							n.Add (e is Object eo && map.ContainsKey (eo) ? map [eo] : e);
						f.SetValue (c, n);
					}
				}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool asset;
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		public GameObject gameObject { get { return this; } }

		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			transform = Attach (components.Contains (typeof(RectTransform)) ? new RectTransform () : new Transform ());
			Engine.objects.Add (this);
			foreach (Type t in components.Where (t => t != typeof(RectTransform)))
				AddComponent (t);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		T Attach<T> (T c) where T : Component
		{
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public Component AddComponent (Type t)
		{
			Component c = Attach ((Component)Activator.CreateInstance (t));
			if (c is MonoBehaviour b && activeInHierarchy)
				Engine.Wake (b);
			return c;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }
		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		public T GetComponentInChildren<T> ()
		{
			if (!activeInHierarchy)
				return default(T);
			T own = GetComponent<T> ();
			return own != null ? own : transform.children.Select (c => c.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}

		public T GetComponentInParent<T> ()
		{
			T own = GetComponent<T> ();
			return own != null || transform.parent == null ? own : transform.parent.gameObject.GetComponentInParent<T> ();
		}

		public bool CompareTag (string tag) { return this.tag == tag; }

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy)
				Engine.Activate (this);
			else if (was && !activeInHierarchy)
				Engine.Deactivate (this);
		}

		public void SendMessage (string methodName) { SendMessage (methodName, null); }

		public void SendMessage (string methodName, object value)
		{
			if (activeInHierarchy)
				foreach (MonoBehaviour b in GetComponents<MonoBehaviour> ())
					Engine.Send (b, methodName, value);
		}

		/// <summary>
		/// Only an exact name of an active object matches here; Unity's Find also takes a path with
		/// "/" through the hierarchy.
		/// </summary>
		public static GameObject Find (string name) { return Engine.Live ().FirstOrDefault (g => g.name == name && g.activeInHierarchy); }
		/// <summary>
		/// A tag that no object carries, defined or not, gives null in this stub, unlike Unity,
		/// which throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.Live ().FirstOrDefault (g => g.tag == tag && g.activeInHierarchy); }

		internal GameObject Copy (Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject (name, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { tag = tag, activeSelf = activeSelf };
			map [this] = copy;
			map [transform] = copy.transform;
			copy.transform.Set (parent, transform);
			foreach (Component c in components.Where (c => !(c is Transform))) {
				Component clone = c.Clone ();
				if (clone is MonoBehaviour b)
					b.awoken = b.started = false;
				map [c] = copy.Attach (clone);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Copy (copy.transform, map);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool alive { get { return !destroyed && gameObject != null; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }
		public T GetComponentInParent<T> () { return gameObject.GetComponentInParent<T> (); }
		public bool CompareTag (string tag) { return gameObject.CompareTag (tag); }
		public void SendMessage (string methodName, object value = null) { gameObject.SendMessage (methodName, value); }
		/// <summary>
		/// Every field is copied shallowly, private ones included, so a list of ints or a plain
		/// class is shared by original and copy; Unity serializes the copy, so serialized lists are
		/// independent and non-serialized fields are not copied.
		/// </summary>
		internal Component Clone () { return (Component)MemberwiseClone (); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine); }

		public Coroutine StartCoroutine (string methodName)
		{
			return Engine.StartCoroutine (this, (IEnumerator)Engine.Method (GetType (), methodName).Invoke (this, null), methodName);
		}

		public void StopCoroutine (string methodName) { Engine.StopCoroutine (this, methodName); }

		public void Invoke (string methodName, float time) { Engine.AddTimer (this, () => Engine.Send (this, methodName, null), time, -1); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Engine.AddTimer (this, () => Engine.Send (this, methodName, null), time, repeatRate); }
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return _parent; } set { SetParent (value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }
		public Transform FindChild (string name) { return children.FirstOrDefault (c => c.name == name); }

		public Vector3 position {
			// The parent's scale is left out of world position here, while Unity scales the local
			// position by it, so a scaled parent places its children differently.
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { set { rotation = Quaternion.Euler (value); } }

		// The world position and rotation stay, as in Unity.
		public void SetParent (Transform p)
		{
			// Only world position and rotation are kept; localScale stays as it was, while Unity
			// also adjusts it to keep the world scale.
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (_parent != null)
				_parent.children.Remove (this);
			_parent = p;
			if (p != null)
				p.children.Add (this);
			position = pos;
			rotation = rot;
		}

		internal void Set (Transform p, Transform from)
		{
			_parent = p;
			if (p != null)
				p.children.Add (this);
			localPosition = from.localPosition;
			localRotation = from.localRotation;
			localScale = from.localScale;
		}

		public void Translate (Vector3 translation) { position += rotation * translation; }
		public void Rotate (Vector3 eulers) { localRotation = localRotation * Quaternion.Euler (eulers); }
		public void Rotate (Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis (angle, axis); }
		public void LookAt (Vector3 worldPosition) { rotation = Quaternion.LookRotation (worldPosition - position); }
	}

	public class RectTransform : Transform
	{
	}
}
