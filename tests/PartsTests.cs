/*
 * Checks the game's shared UI parts (press-and-hold buttons, pointer forwarders, tweened
 * animations, sound, language and scene fades) through whichever scene holds each part. Where
 * timing matters, tests send pointer events and advance time frame by frame through Host, then
 * read scales, colours and positions mid-animation. Components that no scene holds are added to
 * title objects at run time and set up by hand.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// The shared parts, each through a scene that holds it.
	public class PartsTests
	{
		/// <summary>
		/// Reaches type 0 of world 1 in the colouring style, with waits for the fades.
		/// </summary>
		static void ToPaint(GameRun g)
		{
			g.ToWorld(1);
			g.Do("click GridTypes/#0", "wait 0.5", "click BtnNurikata0", "wait 1.5");
		}

		/// <summary>
		/// Sends one pointer event of the given kind to an object at its own screen point.
		/// </summary>
		static void Finger(GameObject go, PointerKind kind) { Host.Pointer(go, kind, Host.ScreenPoint(go)); }
		static Color Col(GameRun g, string name) { return g.Find(name).GetComponent<Image>().color; }
		static Vector3 Scale(GameRun g, string name) { return g.Find(name).transform.localScale; }

		// ---- buttons and pointer forwarders ----
		[Fact]
		public void Buttons_SwellWhileHeldAndActAfterRelease_PlainButtonActsOnClick()
		{
			using var g = new GameRun();
			GameObject b = g.Find("BtnSetting");
			Finger(b, PointerKind.Down);
			Host.Run(0.3f);
			Assert.Contains("sound: se_button", g.Printed);
			Assert.Equal(1.15f, b.transform.localScale.x, 2);
			// Held, the button has swelled to 1.15 and played its sound, but the window waits for
			// the release.
			Assert.False(g.Find("WinSetting").activeSelf);
			Finger(b, PointerKind.Up);
			Host.Run(0.3f);
			Assert.Equal(Vector3.one, b.transform.localScale);
			Assert.True(g.Find("WinSetting").activeSelf);
			// Credit buttons act on a plain click.
			g.Do("click BtnCredit", "click BtnCreditClose");
			Assert.False(g.Find("WinCredit").activeSelf);
		}

		[Fact]
		public void Buttons_ListItemOpensItsWork_StarPanelForwardsTouches()
		{
			using var g = new GameRun();
			// Adding a work first gives the works grid an item #0 to open.
			AndroidInfo.addNewWork(1, 1, new Texture2D(8, 8));
			g.ToWorld(1);
			g.Do("click GridWorks/#0", "wait 0.5");
			Assert.True(g.Find("WinDetail").activeSelf);
			// A touch 150 units right on the star panel lights the third star.
			g.Do("down PanelStar 150 0");
			Assert.Contains("image=star_on", Host.Tree(g.Find("ImgStar3")));
			// inputterTouchPos (no scene has one) sends the screen point itself: x -100 is the first star's band
			inputterTouchPos ip = g.Find("ImgDetail").AddComponent<inputterTouchPos>();
			ip.call_PushBtn = g.Find("Controller");
			ip.orgMethod_Down = "StarDown";
			ip.orgMethod_Drag = "StarDrag";
			ip.orgMethod_Over = "StarOver";
			Host.Pointer(ip.gameObject, PointerKind.Down, new Vector2(-100f, 0f));
			Host.Step();
			Assert.Contains("image=star_on", Host.Tree(g.Find("ImgStar1")));
			Assert.Contains("image=star_off", Host.Tree(g.Find("ImgStar2")));
		}

		[Fact]
		public void Buttons_PenActsOnTouch_ZoomWhileHeld_UndoDimmedUntilAStroke()
		{
			using var g = new GameRun();
			ToPaint(g);
			Assert.Equal(0.5f, Col(g, "BtnUndo").a);
			// Before any stroke undo is half transparent and its press handling is disabled.
			Assert.False(g.Find("BtnUndo").GetComponent<pushButtonCustom>().enabled);
			// A pen reacts to the down alone, with no release.
			Finger(g.Find("PenBrush"), PointerKind.Down);
			g.Do("wait 0.5", "press 300 1000", "move 500 1100", "release 500 1100", "wait 0.6");
			Assert.Contains("sound: se_pen_select", g.Printed);
			Assert.Contains("sound: se_pen_brush_loop", g.Printed);
			Assert.Equal(1f, Col(g, "BtnUndo").a);
			Assert.True(g.Find("BtnUndo").GetComponent<pushButtonCustom>().enabled);
			g.Do("click PenMagnifier", "down BtnZoomPlus 0 0");
			// The zoom button swells to 1.1 only while held, and its loop sound starts on the
			// down.
			Assert.Equal(1.1f, Scale(g, "BtnZoomPlus").x, 3);
			Assert.Contains("sound: se_zoomin_loop", g.Printed);
			g.Do("up BtnZoomPlus 0 0");
			Assert.Equal(Vector3.one, Scale(g, "BtnZoomPlus"));
		}

		[Fact]
		public void Buttons_PickerArrowSquashes_TouchedColourShowsInHistory()
		{
			using var g = new GameRun();
			ToPaint(g);
			g.Do("click BtnPallete", "down BtnCpRight 0 0");
			// While held, the arrow squashes vertically only, and the picture already changes on
			// the down.
			Assert.True(Scale(g, "BtnCpRight").y < 1f && Scale(g, "BtnCpRight").x == 1f);
			Assert.Contains("image=colorpicker/cp2", Host.Tree(g.Find("ImgColPickerImg")));
			g.Do("wait 0.3");
			Assert.Equal(Vector3.one, Scale(g, "BtnCpRight"));
			// A history slot's colour, highlight and shadow all stay hidden until a colour is
			// picked.
			Assert.False(g.Find("ColHistory0").activeSelf || g.Find("ColHighlight0").activeSelf || g.Find("ColShadow0").activeSelf);
			g.Do("down ImgColPickerImg 230 230", "click BtnCpClose");
			Assert.True(g.Find("ColHistory0").activeSelf && g.Find("ColHighlight0").activeSelf && g.Find("ColShadow0").activeSelf);
			Assert.Equal(1f, Col(g, "ColHistory0").a);
			Assert.False(g.Find("ColHistory1").activeSelf || g.Find("ColShadow1").activeSelf);
		}

		// ---- animation helpers ----
		[Fact]
		public void Anim_SwitchKnobSlides_TapEffectSpinsAndGoes()
		{
			using var g = new GameRun();
			g.Do("click BtnSetting");
			RectTransform knob = (RectTransform)g.Find("SldSEKnob").transform;
			Assert.Equal(0f, knob.anchoredPosition.x);
			Host.Click(g.Find("BtnSE"));
			Host.Run(0.12f);
			// The knob slides from 0 to 120 within 0.32 s and is part-way there at 0.12 s.
			Assert.InRange(knob.anchoredPosition.x, 1f, 119f);
			Host.Run(0.2f);
			Assert.Equal(120f, knob.anchoredPosition.x);
			g.Do("press 540 400");
			Transform fx = g.Find("TapEffect(Clone)").transform;
			Vector3 w = Camera.main.ScreenToWorldPoint(new Vector3(540f, 400f, 0f));
			// The tap effect appears at the press point turned into world coordinates.
			Assert.Equal(w.y, fx.position.y, 2);
			g.Do("release 540 400", "wait 0.2");
			// 0.2 s after release the star has turned 70 to 90 degrees; 0.3 s later the effect is
			// gone.
			Assert.InRange(fx.Find("Star").eulerAngles.z, 70f, 90f);
			g.Do("wait 0.3");
			Assert.Null(g.Find("TapEffect(Clone)"));
		}

		[Fact]
		public void Anim_CompletionSparklesSwitchThemselvesOff()
		{
			using var g = new GameRun();
			ToPaint(g);
			g.Do("click BtnComplete", "click BtnCompleteYes");
			GameObject kira = g.Find("EffectKira1");
			bool shown = false;
			// Steps one frame per pass, at most 240, stopping once the paint scene is left; the
			// sparkle must be on at some frame and off at the end.
			for (int i = 0; i < 60 * 4 && Host.ActiveScene == AndroidInfo.Scene_03Paint; i++, Host.Step())
			{
				shown |= kira.activeSelf;
			}
			Assert.True(shown);
			Assert.False(kira.activeSelf);
		}

		// movePosAndSize and uguiBlinker are in no scene: put on the title's buttons and logo
		[Fact]
		public void Anim_RowButtonsMoveAndResize_BlinkerBlinksThenFades()
		{
			using var g = new GameRun();
			movePosAndSize a = g.Find("BtnSetting").AddComponent<movePosAndSize>();
			movePosAndSize b = g.Find("BtnShop").AddComponent<movePosAndSize>();
			a.Init(Vector2.zero, Vector2.right, new Vector2(150f, 150f), new Vector2(100f, 100f), 10f, 0, 0);
			b.Init(Vector2.zero, Vector2.right, new Vector2(150f, 150f), new Vector2(100f, 100f), 10f, 1, 0);
			RectTransform rb = (RectTransform)b.transform;
			// b, at index 1, starts at 160: the first button's 150 width plus a 10 gap.
			Assert.Equal(new Vector2(160f, 0f), rb.anchoredPosition);
			a.choice(1, false);
			b.choice(1, false);
			Host.Run(0.05f);
			Assert.InRange(rb.sizeDelta.x, 101f, 149f);
			Host.Run(0.1f);
			// After choice 1, a narrows to 100, so b moves to 100 + 10 = 110 and widens to 150.
			Assert.Equal(new Vector2(110f, 0f), rb.anchoredPosition);
			Assert.Equal(new Vector2(150f, 150f), rb.sizeDelta);
			Assert.Equal(new Vector2(100f, 100f), ((RectTransform)a.transform).sizeDelta);

			uguiBlinker bl = g.Find("ImgTitleLogo").AddComponent<uguiBlinker>();
			bl.BlinkAndRestTime = new float[] { 0.2f, 0.2f };
			bl.clearTime = 0.5f;
			bl.Init();
			// Init hides the logo and Blink shows it again.
			Assert.False(bl.gameObject.activeSelf);
			bl.Blink();
			Assert.True(bl.gameObject.activeSelf);
			Host.Run(0.3f);
			// At 0.3 s, in the second 0.2 s span, the logo is transparent; at 0.65 s it is partly
			// visible; by 1.05 s, after the 0.5 s clear time, the blinker has switched itself off.
			Assert.Equal(0f, Col(g, "ImgTitleLogo").a);
			Host.Run(0.35f);
			Assert.InRange(Col(g, "ImgTitleLogo").a, 0.2f, 0.8f);
			Host.Run(0.4f);
			Assert.False(bl.gameObject.activeSelf);
		}

		// ---- sound ----
		[Fact]
		public void Sound_ButtonsMusicOfEachSceneAndPaintTools()
		{
			using var g = new GameRun();
			Assert.Contains("sound: bgm_title", g.Printed);
			g.Do("click BtnSetting");
			Assert.Contains("sound: se_button", g.Printed);
			ToPaint(g);
			Assert.Contains("sound: bgm_choice", g.Printed);
			Assert.Contains("sound: bgm_paint", g.Printed);
			// With the default pen, the bucket, a tap on the canvas plays the bucket sound.
			g.Do("press 540 800", "release 540 800");
			Assert.Contains("sound: se_bucket", g.Printed);
		}

		[Fact]
		public void Sound_EffectsOffSilencesButtonsAndVoices_MusicStays()
		{
			using var g = new GameRun();
			AndroidInfo.addNewWork(1, 1, new Texture2D(8, 8));
			g.Do("click BtnSetting", "click BtnSE");
			// Turning effects off stores -1.
			Assert.Equal(-1, AndroidInfo.getSe());
			// Only output after the switch is checked.
			int from = g.Printed.Length;
			g.Do("click BtnSettingClose", "click BtnStart", "wait 1.5", "click BtnWorld1", "wait 0.5", "click BtnPlay", "wait 1");
			g.Do("press 540 960", "release 540 960", "wait 0.6", "tap Objs/#0", "wait 1");
			Assert.Equal(1, g.Find("Objs").transform.childCount);
			string after = g.Printed.Substring(from);
			Assert.Contains("sound: bgm_play_bugs", after);
			Assert.DoesNotContain("sound: se_", after);
			Assert.DoesNotContain("sound: voice_", after);
		}

		// ---- language ----
		[Theory]
		[InlineData("ja", "はじめる", "title_logo_ja")]
		[InlineData("en", "Start", "title_logo_en")]
		public void Lang_TextsAndPicturesFollowTheDeviceLanguage(string lang, string start, string logo)
		{
			using var g = new GameRun(lang);
			Assert.Equal(start, g.Find("TextStart").GetComponent<Text>().text);
			Image img = g.Find("ImgTitleLogo").GetComponent<Image>();
			Assert.Equal(logo, img.sprite.name);
			Assert.Equal(new Vector2(600f, 300f), img.rectTransform.sizeDelta);
		}

		// ---- scene fades ----
		[Fact]
		public void Fade_OneManagerSurvivesLoads_CopiesRemoveThemselves_SceneChangesMidFade()
		{
			using var g = new GameRun();
			FadeManager first = FadeManager.Instance;
			g.ToWorld(1);
			g.Do("click GridTypes/#0", "wait 0.5");
			Assert.Same(first, FadeManager.Instance);
			Assert.Single(Object.FindObjectsOfType<FadeManager>());
			// After two loads the first manager is still the only one; the copy each scene brings
			// keeps its root object but loses its FadeManager component.
			Assert.Contains(SceneManager.GetActiveScene().GetRootGameObjects(), r => r.name == "FadeManager" && r.GetComponent<FadeManager>() == null);
			Host.Click(g.Find("BtnNurikata0"));
			Host.Run(0.25f);
			// The scene switches between 0.25 and 0.35 s after the click, while the fade is still
			// running.
			Assert.Equal(AndroidInfo.Scene_02Choice, Host.ActiveScene);
			Host.Run(0.1f);
			Assert.Equal(AndroidInfo.Scene_03Paint, Host.ActiveScene);
			Assert.Same(first, FadeManager.Instance);
			Assert.Single(Object.FindObjectsOfType<FadeManager>());
		}
	}
}
