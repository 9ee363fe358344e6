// Stand-in for the Unity engine: UnityEngine.UI (Graphic, Image, RawImage, Text, Button, Slider,
// GridLayoutGroup, CanvasScaler), UnityEngine.Events (UnityEvent) and UnityEngine.EventSystems (pointer
// handler interfaces, PointerEventData, EventSystem). Nothing is drawn; Host.Press/Move/Release and
// Host.Pointer deliver the pointer events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	[Serializable]
	public class RectOffset : IEngineCloneable
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
		object IEngineCloneable.CloneFor(Func<Object, Object> remap) { return new RectOffset(left, right, top, bottom); }
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	// Listeners added at run time only (they are not copied by Instantiate, as in Unity).
	[Serializable]
	public abstract class UnityEventBase : IEngineCloneable
	{
		public abstract void RemoveAllListeners();
		object IEngineCloneable.CloneFor(Func<Object, Object> remap) { return Activator.CreateInstance(GetType(), true); }
	}
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] readonly List<Action> m_Calls = new List<Action>();
		public void AddListener(Action call) { if (call != null) m_Calls.Add(call); }
		public void RemoveListener(Action call) { m_Calls.Remove(call); }
		public override void RemoveAllListeners() { m_Calls.Clear(); }
		public int listenerCount { get { return m_Calls.Count; } }
		public void Invoke()
		{
			foreach (var c in m_Calls.ToArray())
			{
				try { c(); }
				catch (Exception e) { Engine.Report(e); }
			}
		}
	}
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] readonly List<Action<T0>> m_Calls = new List<Action<T0>>();
		public void AddListener(Action<T0> call) { if (call != null) m_Calls.Add(call); }
		public void RemoveListener(Action<T0> call) { m_Calls.Remove(call); }
		public override void RemoveAllListeners() { m_Calls.Clear(); }
		public int listenerCount { get { return m_Calls.Count; } }
		public void Invoke(T0 arg0)
		{
			foreach (var c in m_Calls.ToArray())
			{
				try { c(arg0); }
				catch (Exception e) { Engine.Report(e); }
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
		public bool used { get; private set; }
		public void Use() { used = true; }
		public GameObject selectedObject { get; set; }
	}
	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
		public Vector2 delta { get; set; }
		public InputButton button { get; set; }
		public int pointerId { get; set; } = -1;
		public int clickCount { get; set; }
		public float clickTime { get; set; }
		public bool dragging { get; set; }
		public bool eligibleForClick { get; set; }
		public bool useDragThreshold { get; set; } = true;
		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject rawPointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
	}

	// EventSystem.current is never null: a hidden one stands in until a scene adds its own.
	public class EventSystem : UIBehaviour
	{
		static EventSystem s_Current;
		static readonly EventSystem s_Fallback = new EventSystem();
		public static EventSystem current
		{
			get { return Object.IsNull(s_Current) ? s_Fallback : s_Current; }
			set { s_Current = value; }
		}
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
		public bool IsPointerOverGameObject() { return Host.RaycastUI(Input.mousePosition) != null; }
		public bool IsPointerOverGameObject(int pointerId) { return IsPointerOverGameObject(); }
		internal override void EngineEnable() { s_Current = this; }
	}
	public abstract class BaseInputModule : UIBehaviour { }
	public class StandaloneInputModule : BaseInputModule { }
	public abstract class BaseRaycaster : UIBehaviour { }

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, d) => h.OnPointerDown((PointerEventData)d); } }
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, d) => h.OnPointerUp((PointerEventData)d); } }
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, d) => h.OnPointerClick((PointerEventData)d); } }
		public static EventFunction<IDragHandler> dragHandler { get { return (h, d) => h.OnDrag((PointerEventData)d); } }
		public static EventFunction<IBeginDragHandler> beginDragHandler { get { return (h, d) => h.OnBeginDrag((PointerEventData)d); } }
		public static EventFunction<IEndDragHandler> endDragHandler { get { return (h, d) => h.OnEndDrag((PointerEventData)d); } }
		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return (h, d) => h.OnPointerEnter((PointerEventData)d); } }
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return (h, d) => h.OnPointerExit((PointerEventData)d); } }

		static bool Valid(Component c) { return !c.m_Destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled); }
		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
		{
			if (Object.IsNull(go)) return false;
			foreach (var c in go.m_Components) if (c is T && Valid(c)) return true;
			return false;
		}
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (Object.IsNull(target)) return false;
			bool any = false;
			foreach (var c in target.m_Components.ToArray())
			{
				if (!(c is T h) || !Valid(c)) continue;
				any = true;
				try { functor(h, eventData); }
				catch (Exception e) { Engine.Report(e); }
			}
			return any;
		}
		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			if (Object.IsNull(root)) return null;
			for (var t = root.transform; !ReferenceEquals(t, null); t = t.m_Parent)
				if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
			return null;
		}
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			var go = GetEventHandler<T>(root);
			if (go != null) Execute(go, eventData, callbackFunction);
			return go;
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] internal Color m_Color = Color.white;
		[SerializeField] internal bool m_RaycastTarget = true;
		[SerializeField] internal Material m_Material;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public virtual Material material { get { return m_Material; } set { m_Material = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		public virtual Texture mainTexture { get { return null; } }
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = m_Color; c.a = alpha; m_Color = c; }
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { m_Color = targetColor; }
		public virtual void SetAllDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void SetNativeSize() { }
	}
	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable = true;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
		public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }
		[SerializeField] internal Sprite m_Sprite;
		[NonSerialized] Sprite m_OverrideSprite;
		public Type type = Type.Simple;
		public FillMethod fillMethod = FillMethod.Radial360;
		public float fillAmount = 1f;
		public bool fillClockwise = true;
		public int fillOrigin;
		public bool preserveAspect;
		public bool fillCenter = true;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Sprite overrideSprite { get { return m_OverrideSprite ?? m_Sprite; } set { m_OverrideSprite = value; } }
		public override Texture mainTexture { get { return m_Sprite == null ? null : m_Sprite.texture; } }
		public override void SetNativeSize()
		{
			if (m_Sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
		}
	}
	public class RawImage : MaskableGraphic
	{
		[SerializeField] internal Texture m_Texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);
		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
		public override Texture mainTexture { get { return m_Texture; } }
		public override void SetNativeSize()
		{
			if (m_Texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(m_Texture.width, m_Texture.height);
		}
	}
	public class Text : MaskableGraphic
	{
		[SerializeField] internal string m_Text = "";
		public Font font;
		public int fontSize = 14;
		public FontStyle fontStyle;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public bool supportRichText = true;
		public bool resizeTextForBestFit;
		public float lineSpacing = 1f;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public float preferredWidth { get { return m_Text.Length * fontSize * 0.6f; } }
		public float preferredHeight { get { return fontSize * 1.2f; } }
	}

	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public bool IsInteractable() { return interactable && isActiveAndEnabled; }
		public virtual void Select() { EventSystem.current.SetSelectedGameObject(gameObject); }
	}
	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsInteractable()) return;
			onClick.Invoke();
		}
	}
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public Graphic graphic;
		[SerializeField] internal bool m_IsOn = true;
		public bool isOn
		{
			get { return m_IsOn; }
			set { if (m_IsOn == value) return; m_IsOn = value; if (graphic != null) graphic.enabled = value; onValueChanged.Invoke(value); }
		}
		public void SetIsOnWithoutNotify(bool value) { m_IsOn = value; }
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) isOn = !isOn; }
	}

	// value is clamped to [minValue, maxValue]; the setter fires onValueChanged when the value changes.
	// A press or drag on the slider sets the value from the pointer's place along its rect.
	public class Slider : Selectable, IPointerDownHandler, IDragHandler
	{
		public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public Direction direction = Direction.LeftToRight;
		public RectTransform fillRect;
		public RectTransform handleRect;
		[SerializeField] internal float m_MinValue, m_MaxValue = 1f, m_Value;
		[SerializeField] internal bool m_WholeNumbers;
		public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, true); } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, true); } }
		public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value, true); } }
		public float value { get { return m_Value; } set { Set(value, true); } }
		public float normalizedValue
		{
			get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, m_Value); }
			set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
		}
		public void SetValueWithoutNotify(float v) { Set(v, false); }
		void Set(float v, bool notify)
		{
			float n = Mathf.Clamp(v, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
			if (m_WholeNumbers) n = Mathf.Round(n);
			if (m_Value == n) return;
			m_Value = n;
			if (notify) onValueChanged.Invoke(n);
		}
		void FromPointer(PointerEventData e)
		{
			var rt = transform as RectTransform;
			if (rt == null || !IsInteractable()) return;
			Vector2 l;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, e.position, null, out l);
			Rect r = rt.rect;
			bool vertical = direction == Direction.BottomToTop || direction == Direction.TopToBottom;
			float t = vertical ? (r.height > 0 ? (l.y - r.yMin) / r.height : 0f) : (r.width > 0 ? (l.x - r.xMin) / r.width : 0f);
			t = Mathf.Clamp01(t);
			if (direction == Direction.RightToLeft || direction == Direction.TopToBottom) t = 1f - t;
			normalizedValue = t;
		}
		public virtual void OnPointerDown(PointerEventData eventData) { FromPointer(eventData); }
		public virtual void OnDrag(PointerEventData eventData) { FromPointer(eventData); }
	}

	public class GraphicRaycaster : BaseRaycaster
	{
		public bool ignoreReversedGraphics = true;
	}
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
		public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
		public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
		public Vector2 referenceResolution = new Vector2(800, 600);
		public ScreenMatchMode screenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
		public float matchWidthOrHeight;
		public float referencePixelsPerUnit = 100f;
		public float scaleFactor = 1f;
	}
	public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
	public class RectMask2D : UIBehaviour { }
	public class LayoutElement : UIBehaviour
	{
		public bool ignoreLayout;
		public float minWidth = -1, minHeight = -1, preferredWidth = -1, preferredHeight = -1, flexibleWidth = -1, flexibleHeight = -1;
	}

	// Layout groups are applied once a frame (after LateUpdate) to their active children, in sibling order.
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding = new RectOffset();
		public TextAnchor childAlignment = TextAnchor.UpperLeft;
		internal abstract void Apply();
		protected List<RectTransform> Children()
		{
			var l = new List<RectTransform>();
			foreach (var t in transform.m_Children)
			{
				var rt = t as RectTransform;
				if (rt == null || rt.m_Destroyed || !rt.gameObject.activeInHierarchy) continue;
				var le = rt.GetComponent<LayoutElement>();
				if (le != null && le.enabled && le.ignoreLayout) continue;
				l.Add(rt);
			}
			return l;
		}
		internal static void LayoutAll()
		{
			foreach (var go in Engine.objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				foreach (var c in go.m_Components)
					if (c is LayoutGroup g && g.m_Enabled && !g.m_Destroyed) g.Apply();
			}
		}
	}
	public class GridLayoutGroup : LayoutGroup
	{
		public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
		public enum Axis { Horizontal = 0, Vertical = 1 }
		public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }
		public Vector2 cellSize = new Vector2(100, 100);
		public Vector2 spacing = Vector2.zero;
		public Corner startCorner = Corner.UpperLeft;
		public Axis startAxis = Axis.Horizontal;
		public Constraint constraint = Constraint.Flexible;
		public int constraintCount = 2;

		internal override void Apply()
		{
			var rt = transform as RectTransform;
			if (rt == null) return;
			var kids = Children();
			int n = kids.Count;
			if (n == 0) return;
			Rect r = rt.rect;
			int cols, rows;
			if (constraint == Constraint.FixedColumnCount) { cols = Math.Max(1, constraintCount); rows = (n + cols - 1) / cols; }
			else if (constraint == Constraint.FixedRowCount) { rows = Math.Max(1, constraintCount); cols = (n + rows - 1) / rows; }
			else if (startAxis == Axis.Horizontal)
			{
				cols = Math.Max(1, (int)Math.Floor((r.width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
				cols = Math.Min(cols, n); rows = (n + cols - 1) / cols;
			}
			else
			{
				rows = Math.Max(1, (int)Math.Floor((r.height - padding.vertical + spacing.y + 0.001f) / (cellSize.y + spacing.y)));
				rows = Math.Min(rows, n); cols = (n + rows - 1) / rows;
			}
			float needW = cols * cellSize.x + (cols - 1) * spacing.x, needH = rows * cellSize.y + (rows - 1) * spacing.y;
			int a = (int)childAlignment;
			float ax = (a % 3) * 0.5f, ay = (a / 3) * 0.5f;
			float left = r.xMin + padding.left + (r.width - padding.horizontal - needW) * ax;
			float top = r.yMax - padding.top - (r.height - padding.vertical - needH) * ay;
			for (int i = 0; i < n; i++)
			{
				int col, row;
				if (startAxis == Axis.Horizontal) { col = i % cols; row = i / cols; }
				else { row = i % rows; col = i / rows; }
				if (startCorner == Corner.UpperRight || startCorner == Corner.LowerRight) col = cols - 1 - col;
				if (startCorner == Corner.LowerLeft || startCorner == Corner.LowerRight) row = rows - 1 - row;
				var k = kids[i];
				k.m_SizeDelta = cellSize;
				float x = left + col * (cellSize.x + spacing.x) + cellSize.x * k.m_Pivot.x;
				float y = top - row * (cellSize.y + spacing.y) - cellSize.y * (1f - k.m_Pivot.y);
				k.m_LocalPosition = new Vector3(x, y, k.m_LocalPosition.z);
			}
		}
	}
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
		public bool childForceExpandWidth = true, childForceExpandHeight = true, childControlWidth, childControlHeight;
		internal void Line(bool vertical)
		{
			var rt = transform as RectTransform;
			if (rt == null) return;
			Rect r = rt.rect;
			float pos = vertical ? r.yMax - padding.top : r.xMin + padding.left;
			foreach (var k in Children())
			{
				Vector2 s = k.m_SizeDelta;
				if (vertical)
				{
					k.m_LocalPosition = new Vector3(r.xMin + padding.left + s.x * k.m_Pivot.x, pos - s.y * (1f - k.m_Pivot.y), k.m_LocalPosition.z);
					pos -= s.y + spacing;
				}
				else
				{
					k.m_LocalPosition = new Vector3(pos + s.x * k.m_Pivot.x, r.yMax - padding.top - s.y * (1f - k.m_Pivot.y), k.m_LocalPosition.z);
					pos += s.x + spacing;
				}
			}
		}
	}
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override void Apply() { Line(false); } }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override void Apply() { Line(true); } }
	public static class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
			foreach (var g in layoutRoot.GetComponentsInChildren<LayoutGroup>()) if (g.enabled) g.Apply();
		}
		public static void MarkLayoutForRebuild(RectTransform rect) { }
	}
}
