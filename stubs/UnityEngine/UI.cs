// Stand-in for UnityEngine.UI, the Canvas and UnityEngine.EventSystems: components that hold their values,
// with Button.onClick, Slider.onValueChanged, InputField.onEndEdit and an EventTrigger's PointerUp as real events. Nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public Camera worldCamera;
		public int sortingOrder;
	}
	public class CanvasGroup : Component
	{
		public float alpha = 1;
		public bool interactable = true, blocksRaycasts = true;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public GameObject pointerPress;
		public PointerEventData(EventSystem es) { }
	}
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData e); }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData e); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData e); }
	public class UIBehaviour : MonoBehaviour { }
	/// <summary>An EventTrigger with its PointerUp entry only.</summary>
	public class EventTrigger : MonoBehaviour, IPointerUpHandler
	{
		public UnityEvent pointerUp = new UnityEvent();
		public void OnPointerUp(PointerEventData e) => pointerUp.Invoke();
	}
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		/// <summary>
		/// Always false in this stub; Unity's EventSystem reports whether the pointer is over a UI
		/// object.
		/// </summary>
		public bool IsPointerOverGameObject() => false;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour { public Color color = Color.white; }
	public class Text : Graphic
	{
		public string text = "";
		public float lineSpacing = 1;
	}
	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Selectable : UIBehaviour { public bool interactable = true; }
	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>
		/// Unity's Button ignores clicks that are not left clicks; this stub fires onClick for any
		/// click while the button is active, enabled and interactable.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData e) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
	}
	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0, maxValue = 1;
		float v;
		public float value
		{
			get => v;
			set { float n = Mathf.Clamp(value, minValue, maxValue); if (n == v) return; v = n; onValueChanged.Invoke(n); }
		}
	}
	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		public SubmitEvent onEndEdit = new SubmitEvent();
		public string text = "";
	}
	public class ScrollRect : UIBehaviour
	{
		public float horizontalNormalizedPosition, verticalNormalizedPosition = 1;
	}
	public class GraphicRaycaster : UIBehaviour { }
	public class LayoutElement : UIBehaviour { public float preferredWidth = -1, preferredHeight = -1; }
	public class VerticalLayoutGroup : UIBehaviour { }
}
