// Stand-in for Unity's GameObject: active state, name, tag, layer, components and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool isAsset;
		internal bool kept;
		/// <summary>
		/// Any string is accepted here; Unity throws a UnityException when the tag is not defined
		/// in the Tag Manager.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here, where Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer;
		public bool isStatic;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Engine.Register(this);
			AddComponentInternal(typeof(Transform));
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			if (!asset) Engine.Register(this);
			AddComponentInternal(typeof(Transform));
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get
			{
				if (isAsset || destroyed || !selfActive) return false;
				Transform p = transform.parentInternal;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			Engine.RefreshTree(this);
		}

		internal Component AddComponentInternal(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			return c;
		}
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in new[] { r.m_Type0 })
					if (needed != null && GetComponent(needed) == null && !needed.IsAbstract) AddComponent(needed);
			Component c = AddComponentInternal(type);
			Engine.Refresh(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

		IEnumerable<Component> Live { get { return components.Where(c => !c.destroyed); } }
		public Component GetComponent(Type type) { return Live.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() { return (T)(object)Live.FirstOrDefault(c => c is T); }
		public Component GetComponent(string type) { return Live.FirstOrDefault(c => c.GetType().Name == type); }
		public Component[] GetComponents(Type type) { return Live.Where(type.IsInstanceOfType).ToArray(); }
		public T[] GetComponents<T>() { return Live.OfType<T>().ToArray(); }

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform c in transform.children.ToArray())
				foreach (GameObject g in c.gameObject.Tree()) yield return g;
		}
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			return Tree().Where(g => includeInactive || g.activeInHierarchy || g.isAsset).SelectMany(g => g.GetComponents(type)).FirstOrDefault();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return Tree().Where(g => includeInactive || g.activeInHierarchy || g.isAsset).SelectMany(g => g.GetComponents(type)).ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		IEnumerable<GameObject> Upwards()
		{
			for (Transform t = transform; t != null; t = t.parentInternal) yield return t.gameObject;
		}
		public Component GetComponentInParent(Type type) { return Upwards().Where(g => g.activeInHierarchy || g.isAsset).SelectMany(g => g.GetComponents(type)).FirstOrDefault(); }
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = activeInHierarchy && Engine.Send(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in Tree().ToArray())
				if (g.activeInHierarchy) received |= Engine.Send(g, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in Upwards().ToArray())
				if (g.activeInHierarchy) received |= Engine.Send(g, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}

		// Unity 4's shortcut properties.
		public Collider collider { get { return GetComponent<Collider>(); } }
		/// <summary>
		/// Does nothing in this stub; Unity samples the clip at the given time and writes the
		/// animated values onto the object and its children.
		/// </summary>
		public void SampleAnimation(AnimationClip clip, float time) { }

		public static GameObject Find(string name) { return Engine.Find(name); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws a
		/// UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}
}
