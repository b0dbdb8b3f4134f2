// Stand-in for the Unity engine's GameObject (stubs/UnityEngine): components, activation and lookup.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		bool ActiveSelf = true;
		Transform TransformComponent;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, new Type[0])
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			if (components.Any(t => typeof(Transform).IsAssignableFrom(t)))
			{
				TransformComponent = (Transform)AttachRaw(components.First(t => typeof(Transform).IsAssignableFrom(t)));
			}
			else
			{
				TransformComponent = (Transform)AttachRaw(typeof(Transform));
			}
			SceneRegistry.Objects.Add(this);
			foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
			{
				AddComponent(type);
			}
		}

		public Transform transform
		{
			get { return TransformComponent; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>
		/// Any string is accepted here, where Unity rejects a tag that is not defined in the
		/// project's tag list with an error.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any number is stored, where Unity accepts only layers 0 to 31 and logs an error for
		/// others.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }

		public bool CompareTag(string value)
		{
			return tag == value;
		}

		//  ACTIVATION

		public bool activeSelf
		{
			get { return ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (IsDestroyed || !ActiveSelf)
				{
					return false;
				}
				Transform parent = TransformComponent.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (ActiveSelf == value || IsDestroyed)
			{
				return;
			}
			List<GameObject> before = SelfAndDescendants().Where(g => g.activeInHierarchy).ToList();
			ActiveSelf = value;
			ApplyActivationChanges(before);
		}

		internal void SetActiveRaw(bool value)
		{
			ActiveSelf = value;
		}

		/// <summary>Calls Awake/OnEnable or OnDisable on what changed state since the given list of active objects.</summary>
		internal void ApplyActivationChanges(List<GameObject> wasActive)
		{
			foreach (GameObject go in SelfAndDescendants().ToArray())
			{
				bool isActive = go.activeInHierarchy;
				if (wasActive.Contains(go) == isActive)
				{
					continue;
				}
				foreach (Behaviour b in go.Components.OfType<Behaviour>().ToArray())
				{
					if (go.activeInHierarchy != isActive || b.IsDestroyed)
					{
						continue;
					}
					if (isActive)
					{
						b.OnHierarchyActivated();
					}
					else
					{
						b.OnHierarchyDeactivated();
					}
				}
			}
		}

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform child in TransformComponent.Children.ToArray())
			{
				foreach (GameObject go in child.gameObject.SelfAndDescendants())
				{
					yield return go;
				}
			}
		}

		//  COMPONENTS

		internal Component AttachRaw(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.Owner = this;
			Components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type.IsInstanceOfType(TransformComponent))
				{
					return TransformComponent;
				}
				Transform old = TransformComponent;
				Transform replacement = (Transform)AttachRaw(type);
				replacement.TakeOver(old);
				Components.Remove(old);
				Components.Remove(replacement);
				Components.Insert(0, replacement);
				TransformComponent = replacement;
				return replacement;
			}
			Component component = AttachRaw(type);
			SceneReferences.Fill(component);
			if (component is Behaviour behaviour && activeInHierarchy)
			{
				behaviour.OnHierarchyActivated();
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return Components.FirstOrDefault(c => !c.IsDestroyed && type.IsInstanceOfType(c));
		}

		public Component GetComponent(string type)
		{
			return Components.FirstOrDefault(c => !c.IsDestroyed && c.GetType().Name == type);
		}

		public bool TryGetComponent<T>(out T component)
		{
			component = GetComponent<T>();
			return component != null;
		}

		public T[] GetComponents<T>()
		{
			return Components.Where(c => !c.IsDestroyed && c is T).Cast<T>().ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			return Components.Where(c => !c.IsDestroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			return SelfAndDescendants().Where(g => includeInactive || g.activeInHierarchy)
				.SelectMany(g => g.GetComponents(type)).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return SelfAndDescendants().Where(g => includeInactive || g.activeInHierarchy)
				.SelectMany(g => g.GetComponents<T>()).ToArray();
		}

		/// <summary>
		/// Inactive parents are searched too, where Unity by default skips components on inactive
		/// objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = TransformComponent; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		/// <summary>
		/// includeInactive is ignored and inactive objects are always included, where Unity skips
		/// them when it is false.
		/// </summary>
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> result = new List<T>();
			for (Transform t = TransformComponent; t != null; t = t.parent)
			{
				result.AddRange(t.gameObject.GetComponents<T>());
			}
			return result.ToArray();
		}

		/// <summary>
		/// options is ignored, so nothing is logged when no component has the method, where Unity
		/// with RequireReceiver logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (Component c in Components.ToArray())
			{
				MessageCache.Invoke(c, methodName, value);
			}
		}

		//  LOOKUP

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in SceneRegistry.Roots().Where(g => g.activeInHierarchy && g.name == parts[0]))
				{
					Transform found = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
					if (found != null && found.gameObject.activeInHierarchy)
					{
						return found.gameObject;
					}
				}
				return null;
			}
			return SceneRegistry.Objects.FirstOrDefault(g => !g.IsDestroyed && g.activeInHierarchy && g.name == name);
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return SceneRegistry.Objects.Where(g => !g.IsDestroyed && g.activeInHierarchy && g.tag == tag).ToArray();
		}

		//  DESTRUCTION

		internal override void DestroyNow()
		{
			if (IsDestroyed)
			{
				return;
			}
			foreach (Transform child in TransformComponent.Children.ToArray())
			{
				child.gameObject.DestroyNow();
			}
			bool wasActive = activeInHierarchy;
			foreach (Component c in Components.ToArray())
			{
				if (c is Behaviour b && wasActive)
				{
					b.OnHierarchyDeactivated();
				}
			}
			foreach (Component c in Components.ToArray())
			{
				c.DestroyComponent();
			}
			TransformComponent.SetParent(null, false);
			SceneRegistry.Objects.Remove(this);
			base.DestroyNow();
		}

		/// <summary>Calls the method on every component of this object and of its children.</summary>
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			SendMessage(methodName, parameter, options);
			foreach (Transform child in TransformComponent.Children.ToArray())
			{
				child.gameObject.BroadcastMessage(methodName, parameter, options);
			}
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
