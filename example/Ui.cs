/*
 * Builds placeholder assets and UI objects for the scenes in code. Textures, sprites, audio clips
 * and animation clips are cached by kind and name, so repeated requests return the same object
 * until Clear empties the cache. Materials and curves are made fresh on every call. The UI
 * builders stack on one another: Rect makes a positioned RectTransform, Img adds an Image, Txt and
 * TxtLang add text, Btn adds a button whose sprite name comes from the object name, and Window
 * pairs a dim layer with a panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	// Builders for what a Unity scene holds: placeholder assets (named after what they show), UI parts, cameras.
	public static class Ui
	{
		/// <summary>
		/// This is the fixed design width of the canvas. CanvasHeight derives the height from it.
		/// </summary>
		public const float CanvasWidth = 720f;

		// placeholder assets made once per name (and kind) for a run
		static Dictionary<string, object> assets = new Dictionary<string, object>();

		public static void Clear()
		{
			assets.Clear();
		}

		/// <summary>
		/// The key combines kind and name, so Spr("x") is stored as "Sprite:x" and its texture as
		/// "Texture2D:x" without colliding. The first call's make wins, so later calls with other
		/// sizes get the first object back.
		/// </summary>
		static T Asset<T>(string name, Func<T> make)
		{
			object a;
			string key = typeof(T).Name + ":" + name;
			if (!assets.TryGetValue(key, out a))
			{
				a = make();
				assets[key] = a;
			}
			return (T)a;
		}

		// ---- assets ----
		public static Texture2D Tex(string name, int w = 8, int h = 8)
		{
			return Asset(name, () =>
			{
				Texture2D t = new Texture2D(w, h);
				t.name = name;
				return t;
			});
		}

		public static Sprite Spr(string name, int w = 8, int h = 8)
		{
			return Asset(name, () =>
			{
				// Spr goes through Tex, so a sprite shares the cached texture of the same name.
				// Its size is whatever the first Tex or Spr call for that name chose.
				Texture2D t = Tex(name, w, h);
				Sprite s = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
				s.name = name;
				return s;
			});
		}

		public static AudioClip Clip(string name, float length = 0.5f)
		{
			return Asset(name, () => new AudioClip(name, length));
		}

		public static AnimationClip Anim(string name, float length)
		{
			return Asset(name, () => new AnimationClip(name, length));
		}

		public static Material Mat(string name, Texture tex = null)
		{
			// Materials are not cached; each call returns a new one.
			Material m = new Material(Shader.Find("Standard"));
			m.name = name;
			m.mainTexture = tex;
			return m;
		}

		public static AnimationCurve Flat(float v)
		{
			// Both keys hold v, so the curve is constant over 0 to 1.
			return new AnimationCurve(new Keyframe(0f, v), new Keyframe(1f, v));
		}

		public static AnimationCurve Line(float a, float b)
		{
			return new AnimationCurve(new Keyframe(0f, a), new Keyframe(1f, b));
		}

		// ---- scene objects ----
		public static GameObject Obj(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				// SetParent with false keeps local values, so the localPosition set next is
				// relative to the parent.
				go.transform.SetParent(parent, false);
			}
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		public static Camera MakeCamera(string name, float size, bool isMain = true)
		{
			GameObject go = new GameObject(name);
			if (isMain)
			{
				go.tag = "MainCamera";
			}
			// The camera sits at z -10, which puts objects at z 0 in front of it.
			go.transform.position = new Vector3(0f, 0f, -10f);
			Camera cam = go.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = size;
			return cam;
		}

		public static Canvas MakeCanvas(string name)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			Canvas c = go.AddComponent<Canvas>();
			Host.SetupCanvas(c, CanvasWidth);
			return c;
		}

		// canvas size in canvas units (what the scripts read from the canvas)
		public static float CanvasHeight()
		{
			// For example, a 1080 by 1920 screen gives 720 × 1920 / 1080 = 1280.
			return CanvasWidth * Screen.height / Screen.width;
		}

		public static RectTransform Rect(string name, Transform parent, float x, float y, float w, float h, float pivotX = 0.5f, float pivotY = 0.5f)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			RectTransform rt = (RectTransform)go.transform;
			rt.SetParent(parent, false);
			// The pivot is set before anchoredPosition, so x and y place the pivot point itself.
			rt.pivot = new Vector2(pivotX, pivotY);
			rt.sizeDelta = new Vector2(w, h);
			rt.anchoredPosition = new Vector2(x, y);
			return rt;
		}

		public static Image Img(string name, Transform parent, float x, float y, float w, float h, string sprite, bool raycast = true)
		{
			RectTransform rt = Rect(name, parent, x, y, w, h);
			Image img = rt.gameObject.AddComponent<Image>();
			// A null name leaves the Image without a sprite. The colour overload relies on this.
			img.sprite = sprite == null ? null : Spr(sprite);
			img.raycastTarget = raycast;
			return img;
		}

		public static Image Img(string name, Transform parent, float x, float y, float w, float h, Color col, bool raycast = true)
		{
			// The cast picks the string overload instead of calling this one again.
			Image img = Img(name, parent, x, y, w, h, (string)null, raycast);
			img.color = col;
			return img;
		}

		public static Text Txt(string name, Transform parent, float x, float y, float w, float h, string text)
		{
			RectTransform rt = Rect(name, parent, x, y, w, h);
			Text t = rt.gameObject.AddComponent<Text>();
			t.text = text;
			t.raycastTarget = false;
			return t;
		}

		// a label whose text follows the device language
		public static Text TxtLang(string name, Transform parent, float x, float y, float w, float h, string ja, string en)
		{
			Text t = Txt(name, parent, x, y, w, h, "");
			uguiChangeTextForLang l = t.gameObject.AddComponent<uguiChangeTextForLang>();
			l.myText = t;
			l.textJ = ja;
			l.textE = en;
			return t;
		}

		// the usual button: swells on press and sends push (e.g. "PushSound") to target, then end after the release
		public static pushButtonCustom Btn(string name, Transform parent, float x, float y, float w, float h, GameObject target, string push, string end, string args = null)
		{
			// The sprite name comes from the object name. For example, "BtnSetting" becomes
			// "btn_setting". Replace removes every "Btn" in the name, not only a leading one.
			Image img = Img(name, parent, x, y, w, h, "btn_" + name.Replace("Btn", "").ToLower());
			pushButtonCustom b = img.gameObject.AddComponent<pushButtonCustom>();
			b.go = target;
			b.pushMethod = push;
			b.endMethod = end;
			b.args = args;
			return b;
		}

		// a window: a full-size dim layer that takes every touch, with a panel in the middle
		public static RectTransform Window(string name, Transform parent, float w, float h, out RectTransform panel, string panelName = null)
		{
			// Sizing the dim layer at twice the canvas covers it at any aspect, and its default
			// raycast catches touches. Because + binds tighter than ??, "WinCredit" yields panel
			// "PanelCredit" with sprite "win_credit".
			Image dim = Img(name, parent, 0f, 0f, CanvasWidth * 2f, CanvasHeight() * 2f, new Color(0f, 0f, 0f, 0.5f));
			panel = Img(panelName ?? "Panel" + name.Replace("Win", ""), dim.transform, 0f, 0f, w, h, "win_" + name.Replace("Win", "").ToLower()).rectTransform;
			return dim.rectTransform;
		}
	}
}
