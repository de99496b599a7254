// Plain stand-in of the Unity engine's object model (not Unity): objects, components, scripts and
// their messages, as far as this game's scripts, the iTween replacement, example/ and the tests call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public Type type; public RequireComponent(Type type) { this.type = type; } }

	public class Object
	{
		string objectName = "";
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object o) { if (!IsNull(o) && !Engine.destroyQueue.Contains(o)) Engine.destroyQueue.Add(o); }
		public static void DestroyObject(Object o) { Destroy(o); }
		/// <summary>
		/// Any object is marked, root or not, whereas Unity keeps only root objects alive across
		/// loads. Here, SetParent to a non-null parent clears the mark again.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { (o as GameObject ?? (o as Component).gameObject).keep = true; }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go.components)
						if (c is T t) return t;
			return null;
		}

		/// <summary>
		/// Only a GameObject can be cloned, because a component throws at the cast. Unity also
		/// clones from a component and returns the clone's matching component.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			var map = new Dictionary<object, object>();
			var clone = CloneObject((GameObject)original, null, map);
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			clone.name = original.name + "(Clone)";
			Engine.Refresh(clone);
			return clone;
		}

		static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			map[source] = go;
			go.layer = source.layer;
			go.active = source.active;
			var t = go.transform;
			map[source.transform] = t;
			t.parentTransform = parent;
			if (parent != null) parent.children.Add(t);
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (var c in source.components)
				if (!(c is Transform))
				{
					var copy = (Component)Activator.CreateInstance(c.GetType());
					copy.gameObject = go;
					go.components.Add(copy);
					map[c] = copy;
				}
			foreach (var child in source.transform.children)
				CloneObject(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (var type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((typeof(MonoBehaviour).IsAssignableFrom(from.GetType()) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
						continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value != null && map.TryGetValue(value, out var clone)) return clone;
			if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value is ICloneable c && !(value is string) ? c.Clone() : value;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, prefab, keep;
		public int layer;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			prefab = Engine.buildingPrefab;
			if (!prefab) Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Refresh(this);
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T t) return t;
			return default(T);
		}

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(c => r.type.IsInstanceOfType(c))) AddComponent(r.type);
			var comp = (Component)Activator.CreateInstance(type);
			comp.gameObject = this;
			components.Add(comp);
			if (comp is MonoBehaviour mb) Engine.Refresh(mb);
			return comp;
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
				Engine.Call(mb, methodName, value);
		}

		public static GameObject Find(string name)
		{
			// The name must match whole, whereas Unity's Find also accepts a path with slashes.
			return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>(gameObject.components.OfType<T>());
			foreach (var child in transform.children)
				if (child.gameObject.activeSelf) found.AddRange(child.GetComponentsInChildren<T>());
			return found.ToArray();
		}
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled == value) return; isEnabled = value; if (this is MonoBehaviour mb) Engine.Refresh(mb); }
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal float resumeAt;
		internal int steppedFrame;
		internal bool done;

		internal void Step()
		{
			steppedFrame = Engine.frameCount;
			try
			{
				if (!routine.MoveNext()) { done = true; return; }
			}
			catch (Exception e) { done = true; Debug.LogException(e); return; }
			resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, isOn;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			var method = Engine.FindMethod(GetType(), methodName, 0);
			return StartCoroutine((IEnumerator)method.Invoke(this, null));
		}
	}
}
