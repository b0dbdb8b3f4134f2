// Stand-in for the Unity engine's pointer events (stubs/UnityEngine/UI): an event is handed to
// the active components of the target object that handle it.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
			currentInputModule = eventSystem;
		}

		public EventSystem currentInputModule { get; private set; }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public Vector2 position { get; set; }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, e) => h.OnPointerEnter((PointerEventData)e);
		public static EventFunction<IPointerExitHandler> pointerExitHandler = (h, e) => h.OnPointerExit((PointerEventData)e);
		public static EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
		public static EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
		public static EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);

		/// <summary>Returns whether a component of the target handled the event.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null)
			{
				return false;
			}
			List<T> handlers = new List<T>();
			foreach (Component component in target.GetComponents<Component>())
			{
				if (component is T handler && (!(component is Behaviour behaviour) || behaviour.isActiveAndEnabled))
				{
					handlers.Add(handler);
				}
			}
			foreach (T handler in handlers)
			{
				// A handler that throws stops the handlers after it, and the exception reaches the
				// caller; Unity catches it for each handler, logs it and goes on.
				functor(handler, eventData);
			}
			return handlers.Count > 0;
		}
	}
}
