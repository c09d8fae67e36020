// Stand-in for the Unity engine: objects, components, transforms and coroutines as the scripts
// use them. Engine.cs runs them frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model on top of Engine. Every GameObject adds itself to
	/// Engine.objects when built and holds its Transform as its first component. Instantiate,
	/// SetActive and AddComponent hand new or reactivated parts to Engine.Wake unless a scene is
	/// loading. Destroy only queues the object with a due time. Transforms multiply their parents'
	/// matrices to give world values.
	/// </summary>
	public class Object
	{
		internal bool mb_destroyed;
		string ms_name;
		public virtual string name { get { return ms_name; } set { ms_name = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.mb_destroyed; }
		/// <summary>A destroyed object compares equal to null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		/// <summary>Copies a GameObject with its children and components; references inside the copy point at the copy.</summary>
		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here: passing a Component throws an
			// InvalidCastException, whereas Unity copies the component's whole object and returns
			// the copied component.
			GameObject source = (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = source.Copy(null, map);
			copy.name = source.name + "(Clone)";
			foreach (Object o in map.Values)
				if (o is Component)
					Engine.Remap((Component)o, map);
			Engine.Wake(copy);
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target) { (target as GameObject ?? ((Component)target).gameObject).mb_keep = true; }
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool mb_active = true, mb_prefab, mb_keep;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return mb_active; } }
		public bool activeInHierarchy { get { return mb_active && !mb_prefab && !mb_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			mb_active = value;
			if (was && !value)
				Engine.StopInactive();
			else if (!was && activeInHierarchy && !Engine.mb_loading)
				Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Engine.TypeNamed(className)); }
		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			foreach (var f in componentType.GetFields())
				if (f.FieldType.IsArray && f.GetValue(c) == null)
					f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			components.Add(c);
			if (activeInHierarchy && !Engine.mb_loading)
				Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public Component[] GetComponents(Type type) { return components.Where(type.IsInstanceOfType).ToArray(); }

		/// <summary>This object's and its active children's components of the type.</summary>
		public Component[] GetComponentsInChildren(Type type)
		{
			var found = new List<Component>();
			Collect(type, found);
			return found.ToArray();
		}

		void Collect(Type type, List<Component> found)
		{
			found.AddRange(components.Where(type.IsInstanceOfType));
			foreach (Transform child in transform.children)
				if (child.gameObject.activeSelf)
					child.gameObject.Collect(type, found);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>The first active object of that name.</summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

		internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name) { tag = tag, mb_active = mb_active };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.mt_parent = parent;
			if (parent != null)
				parent.children.Add(copy.transform);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Skip(1))
			{
				Component cc = c.Clone();
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform, map);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public Camera camera { get { return gameObject.camera; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public Collider collider { get { return gameObject.collider; } }
		internal Component Clone() { var c = (Component)MemberwiseClone(); c.Cloned(); return c; }
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mb_awake, mb_started;
		internal override void Cloned() { mb_awake = mb_started = false; }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Run(this, routine); }
		public void StopCoroutine(IEnumerator routine) { Engine.coroutines.ForEach(c => c.mb_done |= c.owner == this && c.routine == routine); }
		public void StopAllCoroutines() { Engine.coroutines.ForEach(c => c.mb_done |= c.owner == this); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		internal Transform mt_parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>Setting it keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return mt_parent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (mt_parent != null)
					mt_parent.children.Remove(this);
				mt_parent = value;
				if (value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
				localScale = value == null ? s : new Vector3(s.x / value.lossyScale.x, s.y / value.lossyScale.y, s.z / value.lossyScale.z);
			}
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return mt_parent == null ? m : mt_parent.localToWorldMatrix * m;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		/// <summary>A root's position is its local position, exactly as set.</summary>
		public Vector3 position
		{
			get { return mt_parent == null ? localPosition : mt_parent.localToWorldMatrix.MultiplyPoint(localPosition); }
			set { localPosition = mt_parent == null ? value : mt_parent.worldToLocalMatrix.MultiplyPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mt_parent == null ? localRotation : mt_parent.rotation * localRotation; }
			set { localRotation = mt_parent == null ? value : Quaternion.Inverse(mt_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 lossyScale { get { return mt_parent == null ? localScale : Vector3.Scale(mt_parent.lossyScale, localScale); } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, not Unity's
		/// "Transform child out of bounds" exception.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>A direct child by name, active or not.</summary>
		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint(p); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool mb_done;
		internal int mi_frame;
		internal double md_until;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float mf_seconds;
		public WaitForSeconds(float seconds) { mf_seconds = seconds; }
	}

	public sealed class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public sealed class HideInInspector : Attribute { }
}
