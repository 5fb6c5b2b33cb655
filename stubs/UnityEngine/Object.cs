// Stand-in of the Unity engine: objects, components, transforms and scripts, written from this
// project's callers. Messages (Awake, Start, Update, ...) are found on each script by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string objectName;
		public virtual string name { get => objectName; set => objectName = value; }

		static bool Alive (Object o) => (object)o != null && !o.destroyed;
		/// <summary>A destroyed object equals null, as in Unity.</summary>
		public static bool operator == (Object a, Object b) => Alive (a) ? (object)a == b : !Alive (b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public static implicit operator bool (Object o) => Alive (o);
		public override bool Equals (object o) => base.Equals (o);
		public override int GetHashCode () => base.GetHashCode ();
		public override string ToString () => name;

		/// <summary>Done at the end of the frame.</summary>
		public static void Destroy (Object obj) => Engine.destroying.Add (obj);

		/// <summary>A live copy in the scene; its fields that pointed inside the original point at the copy's parts.</summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object> ();
			Engine.hold++;
			GameObject copy = source.Clone (null, map);
			foreach (var pair in map)
				if (pair.Key is Component c)
					Copy (c, (Component)pair.Value, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.hold--;
			Engine.Wake (copy);
			return (T)map [original];
		}

		static void Copy (Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType (); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined (typeof(NonSerializedAttribute))) {
						object value = f.GetValue (from);
						f.SetValue (to, value is Object o && map.TryGetValue (o, out Object mine) ? mine : value);
					}
		}

		public static T[] FindObjectsOfType<T> (bool includeInactive) where T : Component =>
			Engine.objects.Where (g => includeInactive || g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToArray ();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal readonly bool prefab;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		/// <summary>A RectTransform among the types takes the Transform's place.</summary>
		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			prefab = Engine.makingPrefab;
			if (!prefab)
				Engine.objects.Add (this);
			AddComponent (components.Contains (typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type type in components)
				if (!typeof(Transform).IsAssignableFrom (type))
					AddComponent (type);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			if (active == value)
				return;
			active = value;
			Engine.Print ((value ? "shown " : "hidden ") + name);
			Engine.Wake (this);
		}

		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof(T));

		public Component AddComponent (Type type)
		{
			var c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			if (c is Transform t)
				transform = t;
			else
				Engine.Wake (this);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T[] GetComponents<T> () => components.OfType<T> ().ToArray ();
		/// <summary>
		/// Searches this object, then each child depth first, inactive objects included; Unity's
		/// form without arguments returns a component only from an active object.
		/// </summary>
		public T GetComponentInChildren<T> () =>
			components.OfType<T> ().Concat (transform.children.Select (c => c.gameObject.GetComponentInChildren<T> ()).Where (c => c != null)).FirstOrDefault ();

		/// <summary>
		/// A tag that no object carries gives null here, whether or not the tag is defined; Unity
		/// throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindWithTag (string tag) => Engine.objects.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);

		internal GameObject Clone (Transform parent, Dictionary<Object, Object> map)
		{
			// Every copied object gets "(Clone)" added, children included, while Unity adds it
			// only to the copied root and the children keep their names.
			var copy = new GameObject (name + "(Clone)", components.Select (c => c.GetType ()).ToArray ()) { tag = tag, active = active };
			map [this] = copy;
			for (int i = 0; i < components.Count; i++)
				map [components [i]] = copy.components [i];
			copy.transform.SetParent (parent);
			foreach (Transform child in transform.children)
				child.gameObject.Clone (copy.transform, map);
			return copy;
		}
	}

	public class Component : Object
	{
		[field: NonSerialized] public GameObject gameObject { get; internal set; }
		[NonSerialized] internal bool awoken;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T GetComponentInChildren<T> () => gameObject.GetComponentInChildren<T> ();
		internal virtual void Wake () { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled {
			get => isEnabled;
			set {
				if (isEnabled != value)
					Engine.Print ((value ? "enabled " : "disabled ") + GetType ().Name + " on " + name);
				isEnabled = value;
			}
		}
	}

	/// <summary>Local values, and world values through the parents (scale aside).</summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform> ();

		public Transform parent => parentTransform;
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position);
		}
		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value;
		}
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;

		/// <summary>Keeps the world position and rotation.</summary>
		public void SetParent (Transform newParent)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			parentTransform?.children.Remove (this);
			parentTransform = newParent;
			newParent?.children.Add (this);
			position = p;
			rotation = r;
		}

		public void LookAt (Vector3 target) => rotation = Quaternion.LookRotation (target - position);
		/// <summary>Moves along the transform's own axes.</summary>
		public void Translate (Vector3 translation) => position += rotation * translation;
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;
		internal override void Wake () => Engine.Send (this, "Awake");

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			if (c.Step ())
				Engine.coroutines.Add (c);
			return c;
		}

		public Coroutine StartCoroutine (string methodName) => StartCoroutine ((IEnumerator)Engine.Send (this, methodName));

		/// <summary>Calls the parameterless method of that name after time seconds of scaled time.</summary>
		public void Invoke (string methodName, float time) => Engine.invokes.Add ((this, methodName, Time.time + time));

		public static void print (object message) => Debug.Log (message);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int frame;

		/// <summary>Runs to the next yield; false once the routine has ended.</summary>
		internal bool Step ()
		{
			frame = Engine.frameCount;
			if (!routine.MoveNext ())
				return false;
			resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The type argument is dropped and AddComponent reads no attributes, so nothing named here is
	/// added, while Unity adds the required components.
	/// </summary>
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent (Type type) { } }
	public class SpaceAttribute : Attribute { public SpaceAttribute (float height) { } }
	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	public class HideInInspector : Attribute { }
}
