// Stand-in for the Unity engine: UnityEngine.UI (Graphic, Image, Text, Slider, GridLayoutGroup),
// UnityEngine.Events (UnityEvent) and UnityEngine.EventSystems (pointer handler interfaces, PointerEventData,
// EventSystem). Nothing is drawn; Host.Press/Move/Release and Host.Pointer deliver the pointer events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	// Listeners added at run time only (they are not copied by Instantiate, as in Unity).
	[Serializable]
	public class UnityEvent<T0> : IEngineCloneable
	{
		[NonSerialized] readonly List<Action<T0>> m_Calls = new List<Action<T0>>();
		public void AddListener(Action<T0> call) { if (call != null) m_Calls.Add(call); }
		public void Invoke(T0 arg0)
		{
			foreach (var c in m_Calls.ToArray())
			{
				try { c(arg0); }
				catch (Exception e) { Engine.Report(e); }
			}
		}
		object IEngineCloneable.CloneFor(Func<Object, Object> remap) { return Activator.CreateInstance(GetType(), true); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }

	public abstract class UIBehaviour : MonoBehaviour { }

	public class PointerEventData
	{
		public Vector2 position { get; set; }
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; } = new EventSystem();
		public bool IsPointerOverGameObject() { return Host.RaycastUI(Input.mousePosition) != null; }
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
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : Graphic
	{
		[SerializeField] internal Sprite m_Sprite;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
	}
	public class Text : Graphic
	{
		[SerializeField] internal string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	// value is clamped to [minValue, maxValue]; the setter fires onValueChanged when the value changes.
	// A press or drag on the slider sets the value from the pointer's place along its rect (left to right).
	[RequireComponent(typeof(RectTransform))]
	public class Slider : UIBehaviour, IPointerDownHandler, IDragHandler
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		[SerializeField] internal float m_MinValue, m_MaxValue = 1f, m_Value;
		public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
		public float value { get { return m_Value; } set { Set(value); } }
		void Set(float v)
		{
			float n = Mathf.Clamp(v, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
			if (m_Value == n) return;
			m_Value = n;
			onValueChanged.Invoke(n);
		}
		void FromPointer(PointerEventData e)
		{
			var rt = (RectTransform)transform;
			Vector2 l;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, e.position, null, out l);
			Rect r = rt.rect;
			value = Mathf.Lerp(m_MinValue, m_MaxValue, r.width > 0 ? (l.x - r.xMin) / r.width : 0f);
		}
		public virtual void OnPointerDown(PointerEventData eventData) { FromPointer(eventData); }
		public virtual void OnDrag(PointerEventData eventData) { FromPointer(eventData); }
	}

	// Applied once a frame (after the coroutines): the active children in rows from the upper left, as many
	// columns as fit the width.
	[RequireComponent(typeof(RectTransform))]
	public class GridLayoutGroup : UIBehaviour
	{
		public Vector2 cellSize = new Vector2(100, 100);
		public Vector2 spacing = Vector2.zero;

		void Apply()
		{
			var rt = (RectTransform)transform;
			var kids = new List<RectTransform>();
			foreach (var t in rt.m_Children)
				if (t is RectTransform k && !k.m_Destroyed && k.gameObject.activeInHierarchy) kids.Add(k);
			if (kids.Count == 0) return;
			Rect r = rt.rect;
			int cols = Math.Min(kids.Count, Math.Max(1, (int)Math.Floor((r.width + spacing.x + 0.001f) / (cellSize.x + spacing.x))));
			for (int i = 0; i < kids.Count; i++)
			{
				var k = kids[i];
				k.m_SizeDelta = cellSize;
				float x = r.xMin + (i % cols) * (cellSize.x + spacing.x) + cellSize.x * k.m_Pivot.x;
				float y = r.yMax - (i / cols) * (cellSize.y + spacing.y) - cellSize.y * (1f - k.m_Pivot.y);
				k.m_LocalPosition = new Vector3(x, y, k.m_LocalPosition.z);
			}
		}
		internal static void LayoutAll()
		{
			foreach (var go in Engine.objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				foreach (var c in go.m_Components)
					if (c is GridLayoutGroup g && g.m_Enabled && !g.m_Destroyed) g.Apply();
			}
		}
	}
}
