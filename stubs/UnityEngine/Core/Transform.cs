// Stand-in for the Unity engine's Transform (stubs/UnityEngine): the hierarchy with local and
// world position, rotation and scale, done with real math.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> Children = new List<Transform>();
		Transform Parent;
		Vector3 LocalPosition = Vector3.zero;
		Quaternion LocalRotation = Quaternion.identity;
		Vector3 LocalScale = Vector3.one;

		public bool hasChanged { get; set; }

		//  HIERARCHY

		public Transform parent
		{
			get { return Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return Parent == null ? this : Parent.root; }
		}

		public int childCount
		{
			get { return Children.Count; }
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= Children.Count)
			{
				throw new UnityException("Transform child out of bounds");
			}
			return Children[index];
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == Parent)
			{
				return;
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			GameObject go = gameObject;
			List<GameObject> wasActive = go == null ? new List<GameObject>() : go.SelfAndDescendants().Where(g => g.activeInHierarchy).ToList();
			Parent?.Children.Remove(this);
			Parent = newParent;
			Parent?.Children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = Parent == null ? Vector3.one : Parent.lossyScale;
				LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			hasChanged = true;
			if (go != null && !go.IsDestroyed)
			{
				go.ApplyActivationChanges(wasActive);
			}
		}

		static float Divide(float a, float b)
		{
			return Mathf.Approximately(b, 0f) ? a : a / b;
		}

		public Transform Find(string path)
		{
			string[] parts = path.Split('/');
			Transform current = this;
			foreach (string part in parts)
			{
				if (part == "")
				{
					continue;
				}
				current = current.Children.FirstOrDefault(c => c.name == part);
				if (current == null)
				{
					return null;
				}
			}
			return current;
		}

		public bool IsChildOf(Transform other)
		{
			for (Transform t = this; t != null; t = t.Parent)
			{
				if (t == other)
				{
					return true;
				}
			}
			return false;
		}

		public void DetachChildren()
		{
			foreach (Transform child in Children.ToArray())
			{
				child.SetParent(null, true);
			}
		}

		public int GetSiblingIndex()
		{
			return Parent == null ? SceneRegistry.Roots().Select(g => g.transform).ToList().IndexOf(this) : Parent.Children.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			// A root transform keeps its place in this stub, while Unity reorders root objects
			// within the scene.
			if (Parent == null)
			{
				return;
			}
			Parent.Children.Remove(this);
			Parent.Children.Insert(Mathf.Clamp(index, 0, Parent.Children.Count), this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public IEnumerator GetEnumerator()
		{
			return Children.ToList().GetEnumerator();
		}

		/// <summary>Copies place and hierarchy from the transform this one replaces (AddComponent of a RectTransform).</summary>
		internal virtual void TakeOver(Transform old)
		{
			LocalPosition = old.LocalPosition;
			LocalRotation = old.LocalRotation;
			LocalScale = old.LocalScale;
			Parent = old.Parent;
			if (Parent != null)
			{
				int index = Parent.Children.IndexOf(old);
				Parent.Children[index] = this;
			}
			Children.AddRange(old.Children);
			foreach (Transform child in Children)
			{
				child.Parent = this;
			}
			old.Children.Clear();
			old.Parent = null;
		}

		/// <summary>Copies the local place of another transform (Instantiate).</summary>
		internal virtual void CopyLocal(Transform source)
		{
			LocalPosition = source.LocalPosition;
			LocalRotation = source.LocalRotation;
			LocalScale = source.LocalScale;
		}

		//  LOCAL

		public Vector3 localPosition
		{
			get { return LocalPosition; }
			set { LocalPosition = value; hasChanged = true; }
		}

		public Quaternion localRotation
		{
			get { return LocalRotation; }
			set { LocalRotation = value; hasChanged = true; }
		}

		public Vector3 localScale
		{
			get { return LocalScale; }
			set { LocalScale = value; hasChanged = true; }
		}

		public Vector3 localEulerAngles
		{
			get { return LocalRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		//  WORLD

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(LocalPosition, LocalRotation, LocalScale);
				return Parent == null ? local : Parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}

		public Vector3 position
		{
			get { return Parent == null ? LocalPosition : Parent.TransformPoint(LocalPosition); }
			set { localPosition = Parent == null ? value : Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return Parent == null ? LocalRotation : Parent.rotation * LocalRotation; }
			set { localRotation = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return Parent == null ? LocalScale : Vector3.Scale(Parent.lossyScale, LocalScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return localToWorldMatrix.MultiplyPoint3x4(point);
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return worldToLocalMatrix.MultiplyPoint3x4(point);
		}

		public Vector3 InverseTransformPoint(float x, float y, float z)
		{
			return InverseTransformPoint(new Vector3(x, y, z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		public Vector3 TransformVector(Vector3 vector)
		{
			return localToWorldMatrix.MultiplyVector(vector);
		}

		public Vector3 InverseTransformVector(Vector3 vector)
		{
			return worldToLocalMatrix.MultiplyVector(vector);
		}

		//  MOVEMENT

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}

		public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			Translate(new Vector3(x, y, z), relativeTo);
		}

		public void Translate(Vector3 translation, Transform relativeTo)
		{
			position += relativeTo == null ? translation : relativeTo.TransformDirection(translation);
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion turn = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
			{
				localRotation = LocalRotation * turn;
			}
			else
			{
				rotation = turn * rotation;
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self)
			{
				axis = TransformDirection(axis);
			}
			rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position, Vector3.up);
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			LookAt(target.position, worldUp);
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0f)
			{
				rotation = Quaternion.LookRotation(direction, worldUp);
			}
		}

		public void SetPositionAndRotation(Vector3 newPosition, Quaternion newRotation)
		{
			position = newPosition;
			rotation = newRotation;
		}
	}

	public enum Space
	{
		World,
		Self
	}

	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message) : base(message)
		{
		}
	}
}
