// Stand-in for the Unity engine's UI (UnityEngine.UI), events (UnityEngine.Events) and pointer handlers
// (UnityEngine.EventSystems): the widgets keep their values, listeners run when invoked; nothing is drawn and
// the host delivers the taps.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal abstract UnityEventBase Copy(Func<object, object> map);

		/// <summary>
		/// A listener on a copied object is pointed at the copy.
		/// </summary>
		internal static T Retarget<T>(T call, Func<object, object> map) where T : Delegate
		{
			object target = map(call.Target ?? call);
			return target is Object && !ReferenceEquals(target, call.Target) ? (T)Delegate.CreateDelegate(typeof(T), target, call.Method) : call;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { calls.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in calls.ToArray())
				call();
		}

		internal override UnityEventBase Copy(Func<object, object> map)
		{
			var copy = (UnityEvent)MemberwiseClone();
			copy.calls = calls.Select(c => Retarget(c, map)).ToList();
			return copy;
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { calls.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in calls.ToArray())
				call(arg0);
		}

		internal override UnityEventBase Copy(Func<object, object> map)
		{
			var copy = (UnityEvent<T0>)MemberwiseClone();
			copy.calls = calls.Select(c => Retarget(c, map)).ToList();
			return copy;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		float fill = 1;
		public Sprite sprite;

		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	/// <summary>
	/// The value is kept between 0 and maxValue.
	/// </summary>
	public class Slider : MonoBehaviour
	{
		float max = 1, current;

		public float maxValue { get { return max; } set { max = value; this.value = current; } }
		/// <summary>
		/// The lower end is fixed at 0 here, unlike Unity's Slider with its settable minValue, and
		/// setting the value raises no event, where Unity's fires onValueChanged.
		/// </summary>
		public float value { get { return current; } set { current = Mathf.Clamp(value, 0, max); } }
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class InputField : MonoBehaviour
	{
		public class SubmitEvent : UnityEvent<string>
		{
		}

		public string text = "";

		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
	}

	public class PointerEventData
	{
		/// <summary>
		/// The event system passed in is dropped, unlike Unity, which keeps it; this stub also
		/// carries no pointer position or button.
		/// </summary>
		public PointerEventData(EventSystem eventSystem) { }
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
