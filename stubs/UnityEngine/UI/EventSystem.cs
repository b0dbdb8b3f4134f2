// Stand-in for the Unity engine's EventSystem (stubs/UnityEngine/UI): which UI object has the
// focus. Input itself comes from the console (EngineConsole).
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected)
		{
			currentSelectedGameObject = selected;
		}

		protected void OnEnable()
		{
			if (current == null)
			{
				current = this;
			}
		}

		protected void OnDisable()
		{
			if (current == this)
			{
				current = null;
			}
		}

		/// <summary>The console has no pointer: it is over no UI object.</summary>
		public bool IsPointerOverGameObject()
		{
			return false;
		}
	}
}
