// Stand-in for Unity's scene objects (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only the members the game's scripts call, doing plain work in
// memory. EngineLoop runs their lifecycle; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Copies a GameObject, or the GameObject of a component, with its children and components;
		/// references inside the copy to objects of the original point at their copies.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, null, map);
			foreach (Object o in map.Values)
			{
				if (o is Component component && !(o is Transform))
				{
					Remap(component, map);
				}
			}
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			EngineLoop.Awaken(copy);
			return map[original];
		}

		private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component component in source.components)
			{
				if (component is Transform)
				{
					continue;
				}
				Component clone = component.CloneFields();
				if (clone is MonoBehaviour behaviour)
				{
					behaviour.awoken = false;
					behaviour.started = false;
				}
				copy.Attach(clone);
				map[component] = clone;
			}
			if (parent != null)
			{
				copy.transform.parent = parent;
			}
			foreach (Transform child in source.transform.children)
			{
				Clone(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		private static void Remap(Component component, Dictionary<Object, Object> map)
		{
			for (Type t = component.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.GetValue(component) is Object value && map.TryGetValue(value, out Object copy))
					{
						field.SetValue(component, copy);
					}
				}
			}
		}
	}

	public sealed class GameObject : Object
	{
		private string objectName;
		private bool active;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name = "GameObject") : this(name, true)
		{
		}

		internal GameObject(string name, bool active)
		{
			objectName = name;
			this.active = active;
			Attach(new Transform());
			EngineLoop.roots.Add(this);
		}

		public override string name { get { return objectName; } set { objectName = value; } }

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Awake runs for each behaviour when its object first becomes active.</summary>
		public void SetActive(bool value)
		{
			active = value;
			EngineLoop.Awaken(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component
		{
			Type type = typeof(T);
			// A behaviour without a parameterless constructor is made the way the engine makes one:
			// without running a constructor.
			T component = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? (T)Activator.CreateInstance(type, true)
				: (T)RuntimeHelpers.GetUninitializedObject(type);
			Attach(component);
			EngineLoop.Awaken(this);
			return component;
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		/// <summary>Calls the named method, private ones included, on each behaviour of the object.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component component in new List<Component>(components))
			{
				MethodInfo method = EngineLoop.FindMethod(component.GetType(), methodName);
				if (method != null)
				{
					method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[] { value });
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal Component CloneFields()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		// Kept inverted so that a behaviour made without a constructor starts enabled.
		private bool disabled;

		public bool enabled { get { return !disabled; } set { disabled = !value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineLoop.StartCoroutine(this, routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		/// <summary>The world has no rotation or scale of its own here: angles are the local ones.</summary>
		public Vector3 eulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
		}

		/// <summary>A new parent takes the object as its last child; the local position is kept.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (value == parentTransform)
				{
					return;
				}
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				else
				{
					EngineLoop.roots.Remove(gameObject);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				else
				{
					EngineLoop.roots.Add(gameObject);
				}
				EngineLoop.Awaken(gameObject);
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetSiblingIndex(int index)
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
				parentTransform.children.Insert(Math.Min(index, parentTransform.children.Count), this);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}
	}
}
