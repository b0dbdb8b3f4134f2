// Stand-in for the Unity engine's UIBehaviour (stubs/UnityEngine/UI): the base of the UI
// components. A serialized field of a UI component type is a part of the object that holds it
// (SceneReferences gives it its own, never another object's).
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}

		protected virtual void Awake()
		{
		}
	}
}
