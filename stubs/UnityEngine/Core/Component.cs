// Stand-in for the Unity engine's Component (stubs/UnityEngine).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject Owner;

		public GameObject gameObject
		{
			get { return Owner; }
		}

		public Transform transform
		{
			get { return Owner == null ? null : Owner.transform; }
		}

		public override string name
		{
			get { return Owner == null ? "" : Owner.name; }
			set { if (Owner != null) { Owner.name = value; } }
		}

		public string tag
		{
			get { return Owner.tag; }
			set { Owner.tag = value; }
		}

		public bool CompareTag(string value)
		{
			return Owner.CompareTag(value);
		}

		public T GetComponent<T>()
		{
			return Owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return Owner.GetComponent(type);
		}

		public bool TryGetComponent<T>(out T component)
		{
			return Owner.TryGetComponent(out component);
		}

		public T[] GetComponents<T>()
		{
			return Owner.GetComponents<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return Owner.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Owner.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return Owner.GetComponentInParent<T>();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			return Owner.GetComponentsInParent<T>(includeInactive);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Owner.SendMessage(methodName, value, options);
		}

		internal override void DestroyNow()
		{
			if (IsDestroyed)
			{
				return;
			}
			if (this is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + name + "'.");
				return;
			}
			if (this is Behaviour b && Owner != null && Owner.activeInHierarchy)
			{
				b.OnHierarchyDeactivated();
			}
			DestroyComponent();
		}

		internal void DestroyComponent()
		{
			if (this is Behaviour b)
			{
				b.CallOnDestroy();
			}
			Owner?.Components.Remove(this);
			IsDestroyed = true;
		}
	}
}
