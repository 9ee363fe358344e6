/*
 * Drives the paint scene of the example game by typed commands and checks the canvas texture, UI
 * colours, saved files and preferences that it leaves behind. Each test opens its own GameRun and
 * reaches the bugs world's second picture type through Enter. It then paints with Stroke, which
 * turns canvas pixel positions into screen points using the draw-area constants. Canvas checks
 * read the live texture on every call and compare colours with a small tolerance per channel. Art
 * swaps the pictures the scene loads, so it has to run before Enter.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// The paint scene as a player uses it: title -> world -> picture type -> style -> painting.
	public class PaintTests
	{
		// the draw area on the 1080x1920 screen: x from L, y from B, P screen pixels per canvas pixel (256 of them)
		const float L = 42.1875f, B = 647.8125f, P = 995.625f / 256f;
		/// <summary>
		/// Pixel count of the whole 256 × 256 canvas, 65536; a white count equal to All means
		/// nothing is painted.
		/// </summary>
		const int All = 256 * 256;
		/// <summary>
		/// Work-in-progress file for world 1, type 2, style 0 in the run's data folder: a stroke
		/// writes it, and completing or resetting the painting removes it.
		/// </summary>
		const string Work = "paintwork_w1_t02_s0.png";

		// bugs world, picture type 2, style 0 (colouring) or 1 (free drawing)
		static void Enter(GameRun g, int style = 0, bool fromTitle = true)
		{
			// Pass false when the game already stands on the choice scene, as after ending a
			// painting from the menu.
			if (fromTitle)
			{
				g.Do("click BtnStart", "wait 1.5");
			}
			// GridTypes/#1 is the second item, the type named t02 in the saved file names; the
			// waits let the scene fades finish before the next click.
			g.Do("click BtnWorld1", "wait 0.5", "click GridTypes/#1", "wait 0.5", "click BtnNurikata" + style, "wait 1.5");
		}

		static string Do(GameRun g, params string[] lines)
		{
			// Printed holds everything since the run began, so its length before the commands
			// marks where their own output starts.
			int n = g.Printed.Length;
			g.Do(lines);
			return g.Printed.Substring(n);
		}

		static string At(float cx, float cy)
		{
			// Canvas (120, 60) gives x = 42.1875 + 120 × 3.889 = 508.89 and y = 647.8125 + 60 ×
			// 3.889 = 881.16; the invariant culture keeps a dot as the decimal separator on any
			// locale.
			return string.Format(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##}", L + cx * P, B + cy * P);
		}

		// a finger through canvas pixel positions (x, y, x, y...); returns what was printed meanwhile
		static string Stroke(GameRun g, params float[] xy)
		{
			// Needs an even count of values, at least two; one pair is a tap pressed and released
			// at the same spot, and an odd count makes the loop index past the array's end and
			// throw.
			int n = g.Printed.Length;
			g.Do("press " + At(xy[0], xy[1]));
			for (int i = 2; i < xy.Length; i += 2)
			{
				g.Do("move " + At(xy[i], xy[i + 1]));
			}
			g.Do("release " + At(xy[xy.Length - 2], xy[xy.Length - 1]));
			return g.Printed.Substring(n);
		}

		static void Reload(GameRun g)
		{
			// The reset reloads the paint scene with a blank canvas, while saved settings such as
			// pen size and palette colour come back.
			g.Do("click BtnMenu", "click BtnPaintReset", "click BtnResetYes", "wait 1.5");
		}

		static void Pick(GameRun g, float brightness)
		{
			// The tests expect the point 230, 230 on the default picker picture to give a grey of
			// the slider's value, so Pick(g, 0.4f) picks Grey(0.4).
			g.Do("click BtnPallete", "slide SldColorPicker " + brightness.ToString(CultureInfo.InvariantCulture), "down ImgColPickerImg 230 230", "click BtnCpClose");
		}

		/// <summary>
		/// Reads the texture anew on each call, so every check sees the latest paint.
		/// </summary>
		static Texture2D Tex() { return (Texture2D)Host.Find("CanvasController").GetComponent<Renderer>().material.mainTexture; }
		static Color Px(int x, int y) { return Tex().GetPixel(x, y); }
		static int Count(Color c) { return Tex().GetPixels().Count(p => Same(c, p)); }
		/// <summary>
		/// Across a horizontal stroke this is the stroke's width: 23 to 25 for the brush, 15 to 17
		/// for the crayon.
		/// </summary>
		static int Column(int x) { return Enumerable.Range(0, 256).Count(y => !Same(Color.white, Px(x, y))); }
		static Color Col(string name) { return Host.Find(name).GetComponent<Image>().color; }
		static bool On(string name) { return Host.Find(name).activeInHierarchy; }
		static float Y(string name) { return Host.Find(name).transform.position.y; }
		static Color Grey(float v) { return new Color(v, v, v, 1f); }

		static bool Same(Color a, Color b)
		{
			// Each channel, alpha included, may differ by under 0.01, so colours that went through
			// the texture's storage still match.
			return Mathf.Abs(a.r - b.r) < 0.01f && Mathf.Abs(a.g - b.g) < 0.01f && Mathf.Abs(a.b - b.b) < 0.01f && Mathf.Abs(a.a - b.a) < 0.01f;
		}

		static void Is(Color expected, Color actual)
		{
			Assert.True(Same(expected, actual), "expected " + expected + ", got " + actual);
		}

		// the streaming assets copied to the run's folder; the outline of world 1 type 2 gets a black line
		// at x 120..123; cp1 is one colour; cp2 is missing
		static readonly Color CpColour = new Color(0.2f, 0.6f, 0.4f, 1f);
		static void Art(GameRun g)
		{
			// The copy keeps each PNG's relative path under the run's own art folder, so the
			// changes below never reach the shipped assets.
			string src = Application.streamingAssetsPath, dst = Path.Combine(g.Data, "art");
			foreach (string f in Directory.GetFiles(src, "*.png", SearchOption.AllDirectories))
			{
				string t = Path.Combine(dst, Path.GetRelativePath(src, f));
				Directory.CreateDirectory(Path.GetDirectoryName(t));
				File.Copy(f, t);
			}
			Texture2D ol = new Texture2D(256, 256);
			// SetPixels fills rows from the bottom with x running fastest, so i % 256 is the
			// pixel's x: columns 120 to 123 are black in every row (4 × 256 = 1024 pixels) and the
			// rest is clear.
			ol.SetPixels(Enumerable.Range(0, All).Select(i => i % 256 >= 120 && i % 256 <= 123 ? Color.black : Color.clear).ToArray());
			File.WriteAllBytes(Path.Combine(dst, "outline", "w1_02.png"), ol.EncodeToPNG());
			Texture2D cp = new Texture2D(460, 460);
			cp.SetPixels(Enumerable.Repeat(CpColour, 460 * 460).ToArray());
			File.WriteAllBytes(Path.Combine(dst, "colorpicker", "cp1.png"), cp.EncodeToPNG());
			// Leaves the picker's second picture missing.
			File.Delete(Path.Combine(dst, "colorpicker", "cp2.png"));
			// Only scenes loaded after this point read from the copy, hence Art before Enter.
			Application.streamingAssetsPath = dst;
		}

		// ---- what the player does ----

		[Fact]
		public void Layout_CanvasFillsDrawAreaBetweenMasksAboveAdBand()
		{
			using var g = new GameRun();
			Enter(g);
			Transform body = Host.Find("PanelBody").transform;
			// PanelBody's left edge, its centre less 360 scaled units, lies at L.
			Assert.Equal(L, body.position.x - 360f * body.lossyScale.x, 0.5);
			Assert.Equal(B + 256 * P, Host.Find("PanelDrawArea").transform.position.y, 0.5);
			// Mask sizes are UI units and times 1.5 they are screen pixels: the top mask reaches
			// down to the canvas top at B + 256 × P = 1643.44.
			Assert.Equal(B + 256 * P, 1920f - 1.5f * Host.Find("MaskTop").GetComponent<RectTransform>().sizeDelta.y, 1.0);
			Assert.Equal(B, 1.5f * Host.Find("MaskBottom").GetComponent<RectTransform>().sizeDelta.y, 1.0);
			Assert.InRange(1.5f * Host.Find("MaskLeft").GetComponent<RectTransform>().sizeDelta.x, L, L + 2f);
			RectTransform ad = Host.Find("PanelAd").GetComponent<RectTransform>();
			// The ad band is 150 screen pixels tall and centred at y 75, so it fills the bottom of
			// the screen.
			Assert.Equal(150f, 1.5f * ad.sizeDelta.y, 0.5);
			Assert.Equal(75f, ad.position.y, 0.5);
			// a dot at each corner of the draw area lands on the canvas's corner pixels
			g.Do("click PenPencil");
			// Half-pixel positions are pixel centres, so 0.5 and 255.5 reach pixels (0, 0) and
			// (255, 255).
			Stroke(g, 0.5f, 0.5f);
			Stroke(g, 255.5f, 255.5f);
			Assert.False(Same(Color.white, Px(0, 0)));
			Assert.False(Same(Color.white, Px(255, 255)));
			// Both dots are painted, and the two together stay under 40 pixels.
			Assert.InRange(Count(Color.white), All - 40, All - 2);
		}

		[Fact]
		public void Draw_PenPaintsChosenColourEraserRubsOutEachWithItsSound()
		{
			using var g = new GameRun();
			Enter(g);
			g.Do("click ColorGreen", "click PenBrush");
			Assert.Contains("sound: se_pen_brush_loop", Stroke(g, 40, 60, 200, 60));
			// The brush line along row 60 from x 40 to 200 covers (120, 60) but leaves row 100
			// white.
			Is(Col("ColorGreen"), Px(120, 60));
			Assert.InRange(Column(120), 23, 25);
			Is(Color.white, Px(120, 100));
			g.Do("click PenEraser");
			// The eraser uses the brush's loop sound; its vertical line crossing row 60 wipes
			// (120, 60) and leaves (60, 60) green.
			Assert.Contains("sound: se_pen_brush_loop", Stroke(g, 120, 30, 120, 90));
			Is(Color.white, Px(120, 60));
			Is(Col("ColorGreen"), Px(60, 60));
			g.Do("click PenPencil");
			Assert.Contains("sound: se_pen_pencil_loop", Stroke(g, 40, 150, 200, 150));
			Assert.True(File.Exists(Path.Combine(g.Data, Work)));
		}

		[Fact]
		public void Tools_PenSlidesUpIsSavedAndMagnifierShowsZoomButtons()
		{
			using var g = new GameRun();
			Enter(g);
			// In the colouring style the bucket starts raised as the chosen pen and the crayon
			// lowered.
			float up = Y("PenBucket"), down = Y("PenCrayon");
			Assert.True(up > down + 30f);
			Assert.Contains("sound: se_pen_select", Do(g, "click PenCrayon", "wait 0.3"));
			Assert.Equal(up, Y("PenCrayon"), 0.01);
			Assert.Equal(down, Y("PenBucket"), 0.01);
			// The choice is saved as pen 2, the crayon.
			Assert.Equal(2, PlayerPrefs.GetInt("prefKeyPenSelect"));
			Stroke(g, 40, 128, 200, 128);
			Assert.InRange(Column(120), 15, 17);
			Assert.False(On("BtnZoomPlus"));
			g.Do("click PenMagnifier");
			Assert.True(On("BtnZoomPlus") && On("BtnZoomMinus") && On("BtnZoomEnd"));
		}

		[Fact]
		public void PenSize_ChoiceWidensTheStrokeAndIsRestoredNextVisit()
		{
			using var g = new GameRun();
			Enter(g);
			g.Do("click PenBrush", "click BtnPenSize");
			Assert.True(On("WinPenSizeBack"));
			g.Do("click BtnPenSize2");
			Assert.False(On("WinPenSizeBack"));
			Assert.Equal("pensize_l", Host.Find("ImgPenSize").GetComponent<Image>().sprite.name);
			Stroke(g, 40, 128, 200, 128);
			// The large size makes the brush about 48 pixels wide, twice the default.
			Assert.InRange(Column(120), 47, 49);
			Reload(g);
			// The size comes back from the saved setting after the reset.
			Assert.Equal("pensize_l", Host.Find("ImgPenSize").GetComponent<Image>().sprite.name);
			g.Do("click PenBrush");
			Stroke(g, 40, 128, 200, 128);
			Assert.InRange(Column(120), 47, 49);
		}

		[Fact]
		public void Colour_SwatchAndPickerSetThePenColour()
		{
			using var g = new GameRun();
			Enter(g);
			g.Do("click ColorRed", "click PenBrush");
			Is(Col("ColorRed"), Col("ImgDrawCol1"));
			Stroke(g, 40, 60, 200, 60);
			Is(Col("ColorRed"), Px(120, 60));
			g.Do("click BtnPallete");
			Assert.True(On("WinColorPicker"));
			// Left from the first picture wraps round to the sixth.
			g.Do("click BtnCpLeft");
			Assert.Equal("colorpicker/cp6", Host.Find("ImgColPickerImg").GetComponent<Image>().sprite.name);
			g.Do("click BtnCpRight", "slide SldColorPicker 0.4", "down ImgColPickerImg 230 230");
			Assert.Equal("colorpicker/cp1", Host.Find("ImgColPickerImg").GetComponent<Image>().sprite.name);
			// The touched colour enters the history before the picker is closed.
			Is(Grey(0.4f), Col("ColHistory0"));
			g.Do("click BtnCpClose");
			Assert.False(On("WinColorPicker"));
			Is(Grey(0.4f), Col("ImgDrawCol4"));
			Stroke(g, 40, 160, 200, 160);
			Is(Grey(0.4f), Px(120, 160));
		}

		[Fact]
		public void Undo_TakesBackTheStrokeAndDimsTheButton()
		{
			using var g = new GameRun();
			Enter(g);
			Assert.Equal(0.5f, Col("BtnUndo").a);
			g.Do("click PenBrush");
			Stroke(g, 40, 60, 200, 60);
			// The undo button lights up only after this wait.
			g.Do("wait 0.6");
			Assert.Equal(1f, Col("BtnUndo").a);
			g.Do("click BtnUndo");
			Assert.Equal(All, Count(Color.white));
			Assert.Equal(0.5f, Col("BtnUndo").a);
		}

		[Fact]
		public void Menu_CompleteSavesTheWorkPlaysTheAnimationThenPlay()
		{
			using var g = new GameRun();
			Enter(g);
			g.Do("click PenBrush");
			Stroke(g, 40, 60, 200, 60);
			g.Do("click BtnMenu");
			Assert.True(On("WinMenu1"));
			// Closing the first menu and choosing Complete opens the confirmation window WinMenu4
			// instead.
			g.Do("click BtnMenuClose", "click BtnComplete");
			Assert.False(On("WinMenu1"));
			Assert.True(On("WinMenu4"));
			g.Do("click BtnCompleteNo");
			Assert.False(On("WinMenu4"));
			g.Do("click BtnComplete", "click BtnCompleteYes", "wait 1.5");
			// The work is named for world 1, type 2, number 0001, style 0, and the completion
			// animation shows it.
			Assert.Equal("w1_t02_n0001_u1_s0", Host.Find("comp1_02(Clone)").transform.Find("Picture").GetComponent<Renderer>().material.mainTexture.name);
			Assert.Contains("sound: se_fanfare", g.Printed);
			g.Do("wait 4");
			Assert.Equal(AndroidInfo.Scene_04Play, Host.ActiveScene);
			Assert.True(File.Exists(Path.Combine(g.Data, "w1_t02_n0001_u1_s0.png")));
			Assert.True(File.Exists(Path.Combine(g.Data, "w1_t02_n0001_u1_s0_full.png")));
			// Completing removes the work in progress.
			Assert.False(File.Exists(Path.Combine(g.Data, Work)));
		}

		[Fact]
		public void ResMng_OutlineAndPickerPicturesComeFromStreamingAssets()
		{
			using var g = new GameRun();
			Art(g);
			Enter(g);
			Is(Color.black, Px(121, 128));
			Is(Color.white, Px(119, 128));
			// Only the outline's 1024 black pixels differ from white.
			Assert.Equal(All - 4 * 256, Count(Color.white));
			g.Do("click BtnPallete", "down ImgColPickerImg 100 300", "click BtnCpClose");
			// Any touch on a one-colour picture picks CpColour.
			Is(CpColour, Col("ImgDrawCol1"));
			// a missing picture loads as nothing: the picker keeps its picture and a touch picks nothing
			g.Do("click BtnPallete", "click BtnCpRight", "down ImgColPickerImg 100 300", "click BtnCpClose");
			Assert.Equal("colorpicker/cp1", Host.Find("ImgColPickerImg").GetComponent<Image>().sprite.name);
			Is(CpColour, Col("ImgDrawCol1"));
		}

		[Fact]
		public void Pallete_SavedColourKeptOverVisitsAndANewOnePaints()
		{
			using var g = new GameRun();
			Enter(g);
			g.Do("click ColorGreen");
			Reload(g);
			// The chosen swatch is saved and read back after the reload.
			Is(Col("ColorGreen"), AndroidInfo.getPalleteColor());
			Color c = new Color(0.6f, 0.2f, 0.8f, 1f);
			// setPallete is called directly here, not through a touch.
			Host.Find("LineConfig").GetComponent<palleteCtrl>().setPallete(c);
			g.Do("click PenBrush");
			Stroke(g, 40, 60, 200, 60);
			Is(c, Px(120, 60));
			Is(c, AndroidInfo.getPalleteColor());
		}

		// ---- rules ----

		[Fact]
		public void Layout_WithoutAdsTheDrawAreaTakesTheFullWidth()
		{
			using var g = new GameRun();
			g.BuyNoAdsPack();
			Enter(g);
			// Without ads the band is gone and the bottom mask grows to 540 screen pixels.
			Assert.Equal(0f, Host.Find("PanelAd").GetComponent<RectTransform>().sizeDelta.y);
			Assert.Equal(540f, 1.5f * Host.Find("MaskBottom").GetComponent<RectTransform>().sizeDelta.y, 0.5);
			// The canvas now spans the full 1080 width, from y 540 to 1620, at 4.22 pixels per
			// canvas pixel, so (2, 542) lands in pixel (0, 0) and (1078, 1618) in pixel (255,
			// 255).
			g.Do("click PenPencil", "press 2 542", "release 2 542", "press 1078 1618", "release 1078 1618");
			Assert.False(Same(Color.white, Px(0, 0)));
			Assert.False(Same(Color.white, Px(255, 255)));
		}

		[Fact]
		public void Bucket_FillsTheTouchedAreaUpToTheOutline()
		{
			using var g = new GameRun();
			Art(g);
			Enter(g);
			g.Do("click ColorYellow", "click PenBucket");
			Assert.Contains("sound: se_bucket", Stroke(g, 60, 128));
			Color yellow = Col("ColorYellow"), red = Col("ColorRed");
			// The fill stops at the outline: columns 0 to 119 in every row, 120 × 256 = 30720
			// pixels, while the line itself stays black.
			Assert.Equal(120 * 256, Count(yellow));
			Is(Color.black, Px(120, 5));
			Is(Color.white, Px(124, 250));
			g.Do("click ColorRed");
			Stroke(g, 200, 30);
			// Right of the line, columns 124 to 255 give 132 × 256 pixels.
			Assert.Equal(132 * 256, Count(red));
			// A tap on the black line changes neither count.
			Stroke(g, 121, 128);
			Assert.Equal(120 * 256, Count(yellow));
			Assert.Equal(132 * 256, Count(red));
		}

		[Fact]
		public void FreeStyle_NoOutlineNoBucketAndZoomEndNeverReturnsToIt()
		{
			using var g = new GameRun();
			Art(g);
			Enter(g, 1);
			Assert.False(On("PenBucket"));
			Assert.False(On("ImgMark"));
			Assert.True(Y("PenBrush") > Y("PenCrayon") + 30f);
			// Art's outline is not drawn in free drawing, so the canvas starts all white.
			Assert.Equal(All, Count(Color.white));
			// Choosing tool 0, the bucket, by message still paints nothing.
			g.Do("send Controller PushTool 0");
			Stroke(g, 60, 128);
			Assert.Equal(All, Count(Color.white));
			g.Do("click PenMagnifier", "click BtnZoomEnd", "wait 0.3");
			// Zoom end picks pen 1, the brush, instead of the hidden bucket.
			Assert.Equal(1, PlayerPrefs.GetInt("prefKeyPenSelect"));
			Stroke(g, 40, 60, 200, 60);
			Assert.InRange(Column(120), 23, 25);
		}

		[Fact]
		public void Undo_RestoresEachStepExactlyAndTheDimmedButtonDoesNothing()
		{
			using var g = new GameRun();
			Enter(g);
			g.Do("click ColorRed", "click PenBrush");
			Stroke(g, 40, 60, 200, 60);
			Color[] one = Tex().GetPixels();
			g.Do("click ColorYellow", "click PenBucket");
			Stroke(g, 100, 200);
			Color[] two = Tex().GetPixels();
			g.Do("click PenEraser");
			Stroke(g, 120, 20, 120, 230);
			// The eraser stroke is taken back first, giving the exact pixels saved after the
			// bucket.
			g.Do("wait 0.6", "click BtnUndo");
			Assert.Equal(two, Tex().GetPixels());
			Assert.Equal(1f, Col("BtnUndo").a);
			g.Do("click BtnUndo");
			Assert.Equal(one, Tex().GetPixels());
			g.Do("click BtnUndo");
			Assert.Equal(All, Count(Color.white));
			Assert.Equal(0.5f, Col("BtnUndo").a);
			// The dimmed undo plays no sound.
			Assert.DoesNotContain("sound:", Do(g, "click BtnUndo"));
		}

		[Fact]
		public void Zoom_StopsAtItsLimitsPansWithoutPaintingAndEndsOnThePreviousPen()
		{
			using var g = new GameRun();
			Enter(g);
			g.Do("click PenCrayon", "click PenMagnifier");
			Camera cam = Camera.main;
			float home = cam.orthographicSize;
			Vector3 homePos = cam.transform.position;
			// Holding plus for 1.5 s reaches the limit, a quarter of the start size.
			Assert.Contains("sound: se_zoomin_loop", Do(g, "down BtnZoomPlus 0 0", "wait 1.5", "up BtnZoomPlus 0 0"));
			Assert.Equal(home / 4f, cam.orthographicSize, 0.01);
			// panned far to the right it stops where the draw area's right edge shows the canvas's (world x 720)
			for (int i = 0; i < 3; i++) Stroke(g, 250, 60, 10, 60);
			// The view's half-width is orthographicSize × aspect, and the draw area ends L pixels
			// inside the screen edge, 540 pixels from the centre, so its edge lies half-width × (1
			// − L / 540) right of the camera.
			Assert.Equal(720f, cam.transform.position.x + cam.orthographicSize * cam.aspect * (1f - L / 540f), 0.5);
			Assert.Equal(All, Count(Color.white));
			g.Do("down BtnZoomMinus 0 0", "wait 1.5", "up BtnZoomMinus 0 0");
			Assert.Equal(home, cam.orthographicSize, 0.01);
			// Zoomed fully out, the camera is back where it started.
			Assert.Equal(homePos, cam.transform.position);
			g.Do("click BtnZoomEnd", "wait 0.3");
			Assert.False(On("BtnZoomPlus"));
			// Zoom end returns to the crayon, the pen chosen before the magnifier.
			Assert.Equal(2, PlayerPrefs.GetInt("prefKeyPenSelect"));
			Assert.True(Y("PenCrayon") > Y("PenMagnifier") + 30f);
		}

		[Fact]
		public void Stroke_StartingOnUiDoesNotPaint()
		{
			using var g = new GameRun();
			Enter(g);
			g.Do("click PenBrush", "click BtnMenu");
			// While the menu is open, a stroke over the canvas paints nothing.
			Stroke(g, 40, 230, 200, 230);
			// the close button lies over the canvas's bottom rows
			g.Do("press 540 660", "release 540 660", "wait 0.3");
			Assert.False(On("WinMenu1"));
			Assert.Equal(All, Count(Color.white));
			Stroke(g, 40, 230, 200, 230);
			Assert.NotEqual(All, Count(Color.white));
		}

		[Fact]
		public void ColourHistory_NewestFirstChosenMovesToFrontSavedForNextVisit()
		{
			using var g = new GameRun();
			Enter(g);
			g.Do("click BtnPallete");
			// No history entries show before any colour is picked.
			Assert.DoesNotContain(Enumerable.Range(0, 6), i => On("ColHistory" + i));
			g.Do("click BtnCpClose");
			Pick(g, 0.2f);
			Pick(g, 0.5f);
			Pick(g, 0.8f);
			g.Do("click BtnPallete", "click BtnCpClose", "click BtnPallete");
			float[] shown = { 0.8f, 0.5f, 0.2f };
			for (int i = 0; i < 3; i++) Is(Grey(shown[i]), Col("ColHistory" + i));
			Assert.False(On("ColHistory3"));
			// Choosing a history entry closes the picker and sets that colour.
			g.Do("click ColHistory2");
			Assert.False(On("WinColorPicker"));
			Is(Grey(0.2f), Col("ImgDrawCol1"));
			Reload(g);
			g.Do("click BtnPallete");
			// After the reload, the chosen 0.2 has moved to the front and the order is kept.
			shown = new float[] { 0.2f, 0.8f, 0.5f };
			for (int i = 0; i < 3; i++) Is(Grey(shown[i]), Col("ColHistory" + i));
			Assert.False(On("ColHistory3") || On("ColHistory4") || On("ColHistory5"));
		}

		[Fact]
		public void WorkInProgress_ResumedAfterEndAndDeletedByReset()
		{
			using var g = new GameRun();
			Enter(g);
			g.Do("click PenBrush");
			Stroke(g, 40, 60, 200, 60);
			Color[] painted = Tex().GetPixels();
			g.Do("click BtnMenu", "click BtnPaintEnd", "click BtnEndYes", "wait 1.5");
			Assert.Equal(AndroidInfo.Scene_02Choice, Host.ActiveScene);
			Enter(g, fromTitle: false);
			// The resumed canvas matches the ended one pixel for pixel.
			Assert.Equal(painted, Tex().GetPixels());
			Reload(g);
			Assert.False(File.Exists(Path.Combine(g.Data, Work)));
			Assert.Equal(AndroidInfo.Scene_03Paint, Host.ActiveScene);
			Assert.Equal(All, Count(Color.white));
		}

		[Fact]
		public void Complete_NewWorkNumberedTickedSavedAsShownAndFirstInPlay()
		{
			using var g = new GameRun();
			Enter(g);
			byte[] png = new Texture2D(8, 8).EncodeToPNG();
			// Three works of type 1 hold numbers 1 to 3, so the new type 2 work takes 0004.
			for (int n = 1; n <= 3; n++) File.WriteAllBytes(Path.Combine(g.Data, "w1_t01_n000" + n + "_u1_s0.png"), png);
			g.Do("click PenBrush");
			Stroke(g, 40, 60, 200, 60);
			Color[] shown = Tex().GetPixels();
			Camera cam = Camera.main;
			float home = cam.orthographicSize;
			g.Do("click PenMagnifier", "down BtnZoomPlus 0 0", "wait 0.5", "up BtnZoomPlus 0 0");
			g.Do("click BtnComplete", "click BtnCompleteYes", "wait 2");
			// Completion restores the starting zoom.
			Assert.Equal(home, cam.orthographicSize, 0.01);
			g.Do("wait 5");
			Texture2D full = new Texture2D(2, 2);
			full.LoadImage(File.ReadAllBytes(Path.Combine(g.Data, "w1_t02_n0004_u1_s0_full.png")));
			// The full picture equals what was shown before zooming in.
			Assert.Equal(shown, full.GetPixels());
			Assert.True(File.Exists(Path.Combine(g.Data, "w1_t02_n0004_u1_s0.png")));
			g.Do("press 540 960", "release 540 960", "wait 1");
			// The newest work is the play scene's first object.
			Assert.Equal("w1_t02_n0004_u1_s0", Host.Find("Objs").transform.GetChild(0).Find("Body").GetComponent<Renderer>().material.mainTexture.name);
		}
	}
}
