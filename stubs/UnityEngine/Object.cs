// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int count;

		public string name;
		internal bool destroyed;
		internal readonly int id = ++count;

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }

		public static void Destroy(Object obj, float t = 0)
		{
			// The cast to GameObject means a component argument throws an InvalidCastException
			// here, unlike Unity, which removes just that component; a GameObject is listed in
			// Engine.destroys with a due time of Time.time plus t.
			Engine.destroys.Add(new KeyValuePair<GameObject, float>((GameObject)obj, Time.time + t));
		}

		/// <summary>
		/// A component argument throws on the cast here, while Unity also accepts a component.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).transform.root.gameObject.persistent = true;
		}

		public static Object Instantiate(Object original)
		{
			var component = original as Component;
			var source = component != null ? component.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var clone = source.Clone(null, map);
			foreach (var pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform)
					continue;
				for (var t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
				{
					// Every instance field is copied, private ones too, unless it is marked
					// NonSerialized, and references into the cloned hierarchy are remapped; Unity
					// copies only serialized fields.
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsDefined(typeof(NonSerializedAttribute)))
							continue;
						var value = f.GetValue(pair.Key);
						var reference = value as Object;
						f.SetValue(pair.Value, (object)reference != null && map.ContainsKey(reference) ? map[reference] : value);
					}
				}
				var animation = pair.Value as Animation;
				if (animation != null)
					animation.CopyStates();
			}
			clone.name = source.name + "(Clone)";
			// The clone always ends up active and woken here, even from an inactive original,
			// unlike Unity, where the copy keeps the original's active state.
			clone.SetActive(true);
			return component != null ? map[component] : clone;
		}

		public static T FindObjectOfType<T>() where T : Component
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, persistent;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		internal bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			// Only Awake is sent, and only to behaviours not woken before; no OnEnable or
			// OnDisable is sent, unlike Unity, and deactivating sends nothing.
			foreach (var b in GetComponentsInChildren<MonoBehaviour>())
				b.Wake();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (!r.m_Type0.IsAbstract && !components.Any(r.m_Type0.IsInstanceOfType))
					AddComponent(r.m_Type0);
			}
			var c = (Component)Activator.CreateInstance(componentType);
			c.gameObject = this;
			components.Add(c);
			var b = c as MonoBehaviour;
			if (b != null)
				b.Wake();
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var list = new List<T>(components.OfType<T>());
			foreach (var child in transform.children)
				list.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return list.ToArray();
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(name) { tag = tag, active = parent != null && active };
			go.transform.parent = parent;
			go.transform.position = transform.position;
			go.transform.rotation = transform.rotation;
			map[this] = go;
			map[transform] = go.transform;
			foreach (var c in components.Where(c => !(c is Transform)))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in transform.children.ToList())
				child.gameObject.Clone(go.transform, map);
			return go;
		}

		internal void Send(string message, params object[] args)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				b.Send(message, args);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			c.Next();
			Engine.coroutines.Add(c);
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (var c in Engine.coroutines.Where(c => c.owner == this))
				c.done = true;
		}

		internal void Wake()
		{
			if (!awoken && gameObject.activeInHierarchy)
			{
				awoken = true;
				Send("Awake");
			}
		}

		internal void Send(string message, params object[] args)
		{
			var m = Engine.FindMessage(GetType(), message);
			if (m != null)
				m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public sealed class Transform : Component
	{
		Transform parentTransform;
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				var p = position;
				var r = rotation;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { return parent == null ? this : parent.root; } }

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		public void Translate(Vector3 translation) { position += rotation * translation; }
	}
}
