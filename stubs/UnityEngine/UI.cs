// Stand-in for UnityEngine.UI, the Canvas and UnityEngine.EventSystems: components that hold their values,
// with Button.onClick, Slider.onValueChanged and InputField.onEndEdit as real events. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Canvas : Behaviour
	{
		public Camera worldCamera;
		public RenderMode renderMode;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public float planeDistance = 100, scaleFactor = 1;
		public bool overrideSorting;
		public static void ForceUpdateCanvases() { }
	}
	public class CanvasGroup : Component
	{
		public float alpha = 1;
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
	}
	public class CanvasRenderer : Component { public void SetAlpha(float a) { } }
	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform r, Vector2 p, Camera c, out Vector2 local) { local = r.InverseTransformPoint(p); return true; }
		public static bool RectangleContainsScreenPoint(RectTransform r, Vector2 p, Camera c) => true;
		public static Vector2 WorldToScreenPoint(Camera c, Vector3 p) => c != null ? (Vector2)c.WorldToScreenPoint(p) : (Vector2)p;
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public Vector2 position, delta, pressPosition;
		public int clickCount = 1, pointerId;
		public InputButton button;
		public GameObject pointerPress, pointerEnter, pointerDrag, selectedObject;
		public bool dragging;
		public PointerEventData(EventSystem es) { }
	}
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData e); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }
	public class UIBehaviour : MonoBehaviour { public virtual bool IsActive() => isActiveAndEnabled; }
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }
		public bool IsPointerOverGameObject() => false;
		public bool IsPointerOverGameObject(int id) => false;
		public void SetSelectedGameObject(GameObject g) => currentSelectedGameObject = g;
	}
	public class BaseRaycaster : UIBehaviour { }
	public class StandaloneInputModule : UIBehaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;
		public RectTransform rectTransform => transform as RectTransform;
		public Canvas canvas => GetComponentInParent<Canvas>();
		public void CrossFadeAlpha(float a, float d, bool ignoreTimeScale) => color = new Color(color.r, color.g, color.b, a);
		public void CrossFadeColor(Color c, float d, bool ignoreTimeScale, bool useAlpha) => color = c;
		public virtual void SetAllDirty() { }
		public virtual void SetNativeSize() { }
	}
	public class MaskableGraphic : Graphic { public bool maskable = true; }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }
	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public Font font;
		public bool supportRichText = true, resizeTextForBestFit;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public float lineSpacing = 1;
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;
		public float preferredWidth => text.Length * fontSize * 0.6f;
		public float preferredHeight => fontSize * 1.2f * (1 + text.Split('\n').Length - 1);
	}
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite, overrideSprite;
		public Type type;
		public FillMethod fillMethod;
		public float fillAmount = 1;
		public bool preserveAspect, fillClockwise = true;
		public int fillOrigin;
	}
	public class RawImage : MaskableGraphic { public Texture texture; public Rect uvRect = new Rect(0, 0, 1, 1); }
	public class Outline : UIBehaviour { public Color effectColor = Color.black; public Vector2 effectDistance = new Vector2(1, -1); }
	public class Shadow : Outline { }
	public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
	public class RectMask2D : UIBehaviour { }

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public enum Transition { None, ColorTint, SpriteSwap, Animation }
		public Transition transition;
		public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
		public bool IsInteractable() => interactable;
		public virtual void Select() { }
	}
	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public virtual void OnPointerClick(PointerEventData e) { if (IsActive() && interactable) onClick.Invoke(); }
	}
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public ToggleGroup group;
		public Graphic graphic;
		bool on;
		public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
		public void OnPointerClick(PointerEventData e) { if (IsActive() && interactable) isOn = !isOn; }
	}
	public class ToggleGroup : UIBehaviour { public bool allowSwitchOff; }
	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0, maxValue = 1;
		public bool wholeNumbers;
		public RectTransform fillRect, handleRect;
		float v;
		public float value
		{
			get => v;
			set { float n = Mathf.Clamp(value, minValue, maxValue); if (wholeNumbers) n = Mathf.Round(n); if (n == v) return; v = n; onValueChanged.Invoke(n); }
		}
		public float normalizedValue { get => maxValue == minValue ? 0 : (v - minValue) / (maxValue - minValue); set => this.value = Mathf.Lerp(minValue, maxValue, value); }
	}
	public class Scrollbar : Selectable { public float value, size = 1; public int numberOfSteps; }
	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public int characterLimit;
		public Text textComponent, placeholder;
		string t = "";
		public string text { get => t; set { t = value ?? ""; if (textComponent != null) textComponent.text = t; onValueChanged.Invoke(t); } }
		public bool isFocused { get; private set; }
		public void ActivateInputField() => isFocused = true;
		public void DeactivateInputField() => isFocused = false;
	}
	public class Dropdown : Selectable { public int value; }
	public class ScrollRect : UIBehaviour
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		public RectTransform content, viewport;
		public bool horizontal = true, vertical = true, inertia = true;
		public float decelerationRate = 0.135f, elasticity = 0.1f, scrollSensitivity = 1;
		public Vector2 velocity;
		Vector2 pos = new Vector2(0, 1);
		public Vector2 normalizedPosition { get => pos; set { pos = value; onValueChanged.Invoke(value); } }
		public float horizontalNormalizedPosition { get => pos.x; set => normalizedPosition = new Vector2(value, pos.y); }
		public float verticalNormalizedPosition { get => pos.y; set => normalizedPosition = new Vector2(pos.x, value); }
		public void StopMovement() => velocity = Vector2.zero;
	}
	public class GraphicRaycaster : BaseRaycaster { public bool ignoreReversedGraphics = true; }
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public ScaleMode uiScaleMode; public Vector2 referenceResolution = new Vector2(800, 600); public float matchWidthOrHeight, scaleFactor = 1;
	}
	public class LayoutElement : UIBehaviour { public float minWidth = -1, minHeight = -1, preferredWidth = -1, preferredHeight = -1, flexibleWidth = -1, flexibleHeight = -1; public bool ignoreLayout; }
	public class LayoutGroup : UIBehaviour { public RectOffset padding = new RectOffset(); public TextAnchor childAlignment; }
	public class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing; public bool childForceExpandWidth = true, childForceExpandHeight = true, childControlWidth, childControlHeight; }
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize = new Vector2(100, 100), spacing; public int constraintCount; }
	public class ContentSizeFitter : UIBehaviour { public enum FitMode { Unconstrained, MinSize, PreferredSize } public FitMode horizontalFit, verticalFit; }
	public class AspectRatioFitter : UIBehaviour { public float aspectRatio = 1; }
	public static class LayoutRebuilder { public static void ForceRebuildLayoutImmediate(RectTransform r) { } public static void MarkLayoutForRebuild(RectTransform r) { } }
}

namespace UnityEngine
{
	public class RectOffset { public int left, right, top, bottom; public RectOffset() { } public RectOffset(int l, int r, int t, int b) { left = l; right = r; top = t; bottom = b; } }
}
