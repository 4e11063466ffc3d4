// Stand-in for Unity's UI and event system: the pieces that the game's buttons and panels call.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		float _fillAmount;
		public float fillAmount { get { return _fillAmount; } set { _fillAmount = Math.Clamp (value, 0, 1); } }
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	/// <summary>A click runs onClick, which the scene wires to a public method.</summary>
	public class Button : Behaviour, IPointerClickHandler
	{
		public Action onClick;
		/// <summary>
		/// Every click runs onClick here, even on a disabled Button; Unity's Button ignores clicks
		/// unless it is active, interactable and clicked with the left button.
		/// </summary>
		public void OnPointerClick (PointerEventData eventData) { onClick?.Invoke (); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter (PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit (PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown (PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick (PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll (PointerEventData eventData); }

	public class EventSystem : Behaviour
	{
		public static EventSystem current;
	}

	public class BaseEventData
	{
		public BaseEventData (EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public GameObject pointerEnter;
		public PointerEventData (EventSystem eventSystem) : base (eventSystem) { }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T> (T handler, BaseEventData eventData);

		public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick ((PointerEventData)d);

		public static bool Execute<T> (GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			T[] handlers = target.GetComponents<T> ();
			foreach (T handler in handlers)
				functor (handler, eventData);
			return handlers.Length > 0;
		}
	}
}
