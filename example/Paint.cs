/*
 * Builds the paint scene in code and hands each part to s03_controller. Build sets up the cameras
 * and a single LineConfig shared by the palette, canvas, camera controller, pens, size buttons and
 * controller. It then adds the canvas quad, loop sounds and completion effects, followed by the
 * UI: edge masks, a body of four top-pivoted bands, and the menu, yes/no, colour picker and
 * pen-size windows. Index orders must agree: penNames, MakeBrushes and the PushTool arguments
 * share one order, and the sprite and size arrays of the pen-size buttons share another.
 */
using UnityEngine;
using UnityEngine.UI;
using PaintCraft.Controllers;
using PaintCraft.Tools;

namespace Example
{
	// Paint scene: the body (tools 1, draw area, tools 2, buttons; pivot at the top as the controller lays them out
	// from the top), side masks, menus, colour picker, pen sizes, the canvas and the paint camera.
	public static class Paint
	{
		/// <summary>
		/// The draw area is a 720x720 square; its width also sets the camera size and the canvas
		/// quad scale.
		/// </summary>
		const float DrawAreaW = 720f;
		const float DrawAreaH = 720f;

		// the pen tools in PushTool order: 0 bucket, 1..5 pens and eraser, 6 magnifier
		static readonly string[] penNames = { "PenBucket", "PenBrush", "PenCrayon", "PenPencil", "PenInk", "PenEraser", "PenMagnifier" };

		/// <summary>
		/// The brushes come back in penNames order. Bucket and magnifier have size 0, and the
		/// eraser matches the brush at 24.
		/// </summary>
		static Brush[] MakeBrushes()
		{
			return new Brush[] {
				NewBrush("Bucket Tool", Brush.ToolKind.Bucket, 0f),
				NewBrush("Brush Tool", Brush.ToolKind.Pen, 24f),
				NewBrush("Crayon Tool", Brush.ToolKind.Pen, 16f),
				NewBrush("Pencil Tool", Brush.ToolKind.Pen, 6f),
				NewBrush("Ink Tool", Brush.ToolKind.Pen, 10f),
				NewBrush("Eraser Tool", Brush.ToolKind.Eraser, 24f),
				NewBrush("Magnifier", Brush.ToolKind.Magnifier, 0f)
			};
		}

		static Brush NewBrush(string name, Brush.ToolKind kind, float size)
		{
			Brush b = new Brush();
			b.name = name;
			b.Kind = kind;
			b.Size = size;
			return b;
		}

		public static void Build()
		{
			// cnvH is read once and reused for the camera size, the full-height masks and the
			// full-screen backs.
			float cnvH = Ui.CanvasHeight();
			// 2 world units per body unit at the home view, as the controller's camera placement expects;
			// the canvas quad then spans the draw area's width
			Camera cam = Ui.MakeCamera("MainCamera", cnvH * DrawAreaW / Ui.CanvasWidth);
			Canvas cnv = Ui.MakeCanvas("Canvas");
			new GameObject("FadeManager").AddComponent<FadeManager>();

			// One LineConfig instance is handed to palleteCtrl here and, further down, to the
			// canvas, camera controller, pens, size buttons and s03_controller.
			GameObject lc = new GameObject("LineConfig");
			LineConfig line = lc.AddComponent<LineConfig>();
			lc.AddComponent<palleteCtrl>().LineConfig = line;

			// the controller's component is added last, so that the parts' Start (pens, sizes) runs before its Start
			GameObject c = new GameObject("Controller");

			GameObject cv = new GameObject("CanvasController");
			// The quad is scaled to 720·2 = 1440 on each side.
			cv.transform.localScale = new Vector3(DrawAreaW * 2f, DrawAreaH * 2f, 1f);
			MeshRenderer cvr = cv.AddComponent<MeshRenderer>();
			cvr.material = Ui.Mat("mat_canvas");
			CanvasController cc = cv.AddComponent<CanvasController>();
			cc.LineConfig = line;
			cc.canvasRenderer = cvr;

			// The camera controller lives on the main camera and shares the canvas controller and
			// LineConfig.
			ScreenCameraController scc = cam.gameObject.AddComponent<ScreenCameraController>();
			scc.CanvasController = cc;
			scc.LineConfig = line;

			GameObject subsGo = new GameObject("SoundSubs");
			subsGo.AddComponent<AudioSource>();
			soundSubs subs = subsGo.AddComponent<soundSubs>();
			// Loop order: pencil loop, brush loop, bucket, zoom-in loop, zoom-out loop.
			subs.loops = new AudioClip[] {
				Ui.Clip("se_pen_pencil_loop", 1f), Ui.Clip("se_pen_brush_loop", 1f), Ui.Clip("se_bucket", 0.5f),
				Ui.Clip("se_zoomin_loop", 1f), Ui.Clip("se_zoomout_loop", 1f)
			};

			// The completion camera is given the main camera's orthographic size, read at this
			// point.
			Camera compCam = Ui.MakeCamera("CompCamera", cam.orthographicSize, false);
			compEffects comp = compCam.gameObject.AddComponent<compEffects>();
			// The effects start at 0.2 s and 0.8 s; the fanfare sound starts at 0.1 s and the
			// sparkle sound at 1.0 s.
			comp.effects = new compEffects.EffectSetting[] { Effect("EffectKira1", compCam.transform, 0.2f), Effect("EffectKira2", compCam.transform, 0.8f) };
			comp.sounds = new compEffects.SoundSetting[] { Sound("se_fanfare", 0.1f), Sound("se_kirakira", 1.0f) };

			Transform ct = cnv.transform;
			// Four 10-unit strips on the canvas edges, in left, right, top, bottom order, kept as
			// panelMaskLRTB.
			RectTransform[] masks = {
				Ui.Img("MaskLeft", ct, -Ui.CanvasWidth / 2f, 0f, 10f, cnvH, "mask", true).rectTransform,
				Ui.Img("MaskRight", ct, Ui.CanvasWidth / 2f, 0f, 10f, cnvH, "mask", true).rectTransform,
				Ui.Img("MaskTop", ct, 0f, cnvH / 2f, Ui.CanvasWidth, 10f, "mask", true).rectTransform,
				Ui.Img("MaskBottom", ct, 0f, -cnvH / 2f, Ui.CanvasWidth, 10f, "mask", true).rectTransform
			};
			// Each pivot is moved to the edge its strip stands on, so the position is the canvas
			// edge and the strip reaches inward. The left mask at x = -width/2 with pivot x 0
			// covers the 10 units inside the left edge.
			masks[0].pivot = new Vector2(0f, 0.5f);
			masks[1].pivot = new Vector2(1f, 0.5f);
			masks[2].pivot = new Vector2(0.5f, 1f);
			masks[3].pivot = new Vector2(0.5f, 0f);
			RectTransform ad = Ui.Img("PanelAd", ct, 0f, 0f, 720f, 100f, "ad_banner", false).rectTransform;

			RectTransform body = Ui.Rect("PanelBody", ct, 0f, 0f, 720f, 1280f, 0.5f, 1f);
			// Band heights are 150, 720, 170 and 140, 1180 in all within the 1280 body.
			RectTransform tools1 = Bar("PanelTools1", body, 150f);
			RectTransform drawArea = Bar("PanelDrawArea", body, DrawAreaH);
			RectTransform tools2 = Bar("PanelTools2", body, 170f);
			RectTransform buttons = Bar("PanelButtons", body, 140f);
			// Only the button band is placed here, 1090 below the body's top. The bands above it
			// add up to 150 + 720 + 170 = 1040, which leaves a 50-unit gap.
			buttons.anchoredPosition = new Vector2(0f, -1090f);

			// tools 1: palette swatches, colour picker, pen size
			string[] swatchNames = { "ColorRed", "ColorOrange", "ColorYellow", "ColorGreen", "ColorBlue", "ColorBrown" };
			Color[] swatchColors = { new Color(0.9f, 0.1f, 0.1f), new Color(1f, 0.55f, 0f), new Color(1f, 0.9f, 0.1f), new Color(0.2f, 0.7f, 0.2f), new Color(0.1f, 0.3f, 0.9f), new Color(0.5f, 0.3f, 0.1f) };
			Image[] swatches = new Image[swatchNames.Length];
			for (int i = 0; i < swatches.Length; i++)
			{
				// The swatches sit at x -300, -220, … up to -300 + 5·80 = 100, 80 apart. The
				// colour comes from swatchColors by the same index.
				swatches[i] = Ui.Img(swatchNames[i], tools1, -300f + i * 80f, -75f, 70f, 70f, "swatch");
				swatches[i].color = swatchColors[i];
				changeColor cc1 = swatches[i].gameObject.AddComponent<changeColor>();
				cc1.pushSize = 1.2f;
				cc1.pushEffectTime = 0.2f;
			}
			Ui.Btn("BtnPallete", tools1, 190f, -75f, 100f, 100f, c, "PushSound", "PushPallete");
			pushButtonCustom penSizeBtn = Ui.Btn("BtnPenSize", tools1, 290f, -75f, 100f, 100f, c, "PushSound", "PushPenSize");
			// The pen size image is a child of its button and starts as the medium sprite, index 1
			// of spPenSize.
			Image imgPenSize = Ui.Img("ImgPenSize", penSizeBtn.transform, 0f, 0f, 60f, 60f, "pensize_m", false);

			// draw area: zoom buttons in its corner (shown with the magnifier)
			GameObject zoomPlus = ZoomBtn("BtnZoomPlus", drawArea, -80f, c, "1");
			GameObject zoomMinus = ZoomBtn("BtnZoomMinus", drawArea, -200f, c, "-1");
			GameObject zoomEnd = Ui.Btn("BtnZoomEnd", drawArea, 300f, -320f, 100f, 100f, c, "PushSound", "PushZoomEnd").gameObject;

			// tools 2: the pens, slid up when chosen
			Brush[] brushes = MakeBrushes();
			changeBrush[] pens = new changeBrush[penNames.Length];
			for (int i = 0; i < pens.Length; i++)
			{
				// The pens sit at x -300 to 300 in steps of 100. Each sprite is "pen_" plus the
				// name after "Pen", lowercased, so PenBucket gives pen_bucket.
				Image pen = Ui.Img(penNames[i], tools2, -300f + i * 100f, -105f, 90f, 150f, "pen_" + penNames[i].Substring(3).ToLower());
				// On press, this sends PushTool with the pen's index as a string. That index must
				// match penNames and brushes.
				pushButtonDownOnly down = pen.gameObject.AddComponent<pushButtonDownOnly>();
				down.go = c;
				down.pushButtonDownMethod = "PushTool";
				down.args = i.ToString();
				changeBrush cb = pen.gameObject.AddComponent<changeBrush>();
				cb.LineConfig = line;
				cb.Brush = brushes[i];
				// A chosen pen rises 30 units, from -105 to -75.
				cb.selectPosY = -75f;
				cb.unselectPosY = -105f;
				// Only indices 1 to 4 (brush, crayon, pencil, ink) get a colour tip; the bucket,
				// eraser and magnifier have none.
				if (i >= 1 && i <= 4)
				{
					cb.imgDrawCol = Ui.Img("ImgDrawCol" + i, pen.transform, 0f, 55f, 50f, 30f, "pen_tip", false);
				}
				pens[i] = cb;
			}
			// The mark starts over the bucket at x -300.
			Image mark = Ui.Img("ImgMark", tools2, -300f, -15f, 40f, 40f, "mark_bucket", false);

			// buttons: menu, undo, complete
			Ui.Btn("BtnMenu", buttons, -250f, -70f, 180f, 110f, c, "PushSound", "PushMenu");
			pushButtonCustom undoBtn = Ui.Btn("BtnUndo", buttons, 0f, -70f, 140f, 110f, c, "PushSound", "PushUndo");
			imgBtnCtrl undo = undoBtn.gameObject.AddComponent<imgBtnCtrl>();
			Ui.Btn("BtnComplete", buttons, 250f, -70f, 180f, 110f, c, "PushSound", "PushComplete");

			// pen size window: starts in the body, the controller moves it under its back layer
			Image winPenSize = Ui.Img("WinPenSize", tools1, 200f, -330f, 300f, 420f, "win_pensize");
			// The entries line up by index: small 0.5, medium 1, large 2. The same index is the
			// button's argument and changePenSize.no.
			string[] sizeSprites = { "pensize_s", "pensize_m", "pensize_l" };
			float[] sizes = { 0.5f, 1f, 2f };
			for (int i = 0; i < 3; i++)
			{
				pushButtonCustom sb = Ui.Btn("BtnPenSize" + i, winPenSize.transform, 0f, 130f - i * 130f, 260f, 110f, c, "PushSound", "PushPenSizeChoice", i.ToString());
				// Each size button's own sprite is replaced with its size sprite.
				sb.GetComponent<Image>().sprite = Ui.Spr(sizeSprites[i]);
				changePenSize ps = sb.gameObject.AddComponent<changePenSize>();
				ps.LineConfig = line;
				ps.size = sizes[i];
				ps.no = i;
			}

			// windows over the body
			RectTransform panel;
			// panel now holds this window's inner panel; the picker below reuses the variable.
			GameObject menu1 = Ui.Window("WinMenu1", ct, 500f, 600f, out panel).gameObject;
			Ui.Btn("BtnPaintEnd", panel, 0f, 170f, 400f, 120f, c, "PushSound", "PushPaintEnd");
			Ui.Btn("BtnPaintReset", panel, 0f, 20f, 400f, 120f, c, "PushSound", "PushPaintReset");
			Ui.Btn("BtnMenuClose", panel, 0f, -200f, 200f, 100f, c, "PushSound", "PushSubWinClose");
			// Names are built from the fourth argument: "End" gives TextEnd, BtnEndYes and
			// BtnEndNo. All three windows send the same PushYes and PushNo.
			GameObject menu2 = YesNo("WinMenu2", ct, c, "End", "おえかきを おわる？", "Stop painting?");
			GameObject menu3 = YesNo("WinMenu3", ct, c, "Reset", "さいしょから かく？", "Start over?");
			GameObject menu4 = YesNo("WinMenu4", ct, c, "Complete", "できあがり？", "Finished?");

			GameObject picker = Ui.Window("WinColorPicker", ct, 640f, 1000f, out panel).gameObject;
			RectTransform cpImg = Ui.Rect("ImgColPickerImg", panel, -230f, -60f, 460f, 460f, 0f, 0f);
			Image imgCp = cpImg.gameObject.AddComponent<Image>();
			// Touch down, drag and over on the picker image are sent to c as CpImgDown, CpImgDrag
			// and CpImgOver.
			inputterTouchPosV3 cpIn = cpImg.gameObject.AddComponent<inputterTouchPosV3>();
			cpIn.call_PushBtn = c;
			cpIn.orgMethod_Down = "CpImgDown";
			cpIn.orgMethod_Drag = "CpImgDrag";
			cpIn.orgMethod_Over = "CpImgOver";
			// The overlay takes the same rectangle as the picker image. It is created second, so
			// it draws above, and raycastTarget off lets touches reach the picker image under it.
			RectTransform cpUp = Ui.Rect("ImgColPickerUpper", panel, -230f, -60f, 460f, 460f, 0f, 0f);
			Image imgCpUp = cpUp.gameObject.AddComponent<Image>();
			imgCpUp.raycastTarget = false;
			Arrow("BtnCpLeft", panel, -280f, c, "PushCpLeft");
			Arrow("BtnCpRight", panel, 280f, c, "PushCpRight");
			RectTransform sl = Ui.Rect("SldColorPicker", panel, 0f, -130f, 460f, 60f);
			sl.gameObject.AddComponent<Image>().sprite = Ui.Spr("slider_brightness");
			Slider slider = sl.gameObject.AddComponent<Slider>();
			// The brightness range is 0 to 2 and it starts at the midpoint 1. The change listener
			// is attached only after the controller exists.
			slider.minValue = 0f;
			slider.maxValue = 2f;
			slider.value = 1f;
			colorBtnCtrl[] history = new colorBtnCtrl[6];
			for (int i = 0; i < history.Length; i++)
			{
				// The slots sit at x -250 to 250 in steps of 100. The shadow is offset by (4, -4)
				// and made before the button so it lies behind; the highlight is made after so it
				// lies above.
				float x = -250f + i * 100f;
				GameObject shadow = Ui.Img("ColShadow" + i, panel, x + 4f, -254f, 80f, 80f, "colhistory_shadow", false).gameObject;
				pushButtonCustom hb = Ui.Btn("ColHistory" + i, panel, x, -250f, 80f, 80f, c, "PushSound", "PushCpColHistory", i.ToString());
				GameObject hl = Ui.Img("ColHighlight" + i, panel, x, -250f, 80f, 80f, "colhistory_highlight", false).gameObject;
				colorBtnCtrl h = hb.gameObject.AddComponent<colorBtnCtrl>();
				h.myImg = hb.GetComponent<Image>();
				h.highlight = hl;
				h.shadow = shadow;
				history[i] = h;
			}
			Ui.Btn("BtnCpClose", panel, 250f, 420f, 100f, 100f, c, "PushSound", "PushSubWinClose");

			// A full-screen back at 30% black behind the pen-size window. It sends
			// PushPenSizeWinClose, so a press outside the window closes it.
			pushButtonCustom penBack = Ui.Btn("WinPenSizeBack", ct, 0f, 0f, Ui.CanvasWidth, cnvH, c, "PushSound", "PushPenSizeWinClose");
			penBack.pushSize = 1f;
			penBack.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.3f);
			// A fully transparent full-screen image.
			GameObject completeMask = Ui.Img("WinCompleteMask", ct, 0f, 0f, Ui.CanvasWidth, cnvH, new Color(1f, 1f, 1f, 0f)).gameObject;

			// The controller is added only after every part exists. The swatches' ctrl and the
			// slider listener need this instance, so they are wired right after.
			s03_controller ctrl = c.AddComponent<s03_controller>();
			foreach (Image sw in swatches)
			{
				sw.GetComponent<changeColor>().ctrl = ctrl;
			}
			slider.onValueChanged.AddListener(ctrl.ChangeCpSlider);
			ctrl.cam = cam;
			ctrl.cnv = cnv;
			ctrl.pcCCCtrl = cc;
			ctrl.pcSCCtrl = scc;
			ctrl.panelBody = body;
			ctrl.panelAd = ad;
			ctrl.panelTools1 = tools1;
			ctrl.panelDrawArea = drawArea;
			ctrl.panelTools2 = tools2;
			ctrl.panelButtons = buttons;
			ctrl.csPenTools = pens;
			ctrl.imgMark = mark;
			ctrl.csUndo = undo;
			ctrl.imgPenSize = imgPenSize;
			ctrl.spPenSize = new Sprite[] { Ui.Spr(sizeSprites[0]), Ui.Spr(sizeSprites[1]), Ui.Spr(sizeSprites[2]) };
			ctrl.btnZoomPlus = zoomPlus;
			ctrl.btnZoomMinus = zoomMinus;
			ctrl.btnZoomEnd = zoomEnd;
			// The six palette swatches are also given as randomColor.
			ctrl.randomColor = swatches;
			ctrl.winMenu1 = menu1;
			ctrl.winMenu2 = menu2;
			ctrl.winMenu3 = menu3;
			ctrl.winMenu4 = menu4;
			ctrl.winColorPicker = picker;
			ctrl.winCompleteMask = completeMask;
			ctrl.imgColPickerUpper = imgCpUp;
			ctrl.imgColPickerImg = imgCp;
			ctrl.csColPickerColorHistory = history;
			ctrl.panelMaskLRTB = masks;
			ctrl.winPenSize = winPenSize.gameObject;
			ctrl.winPenSizeBack = penBack.gameObject;
			ctrl.LineConfig = line;
			ctrl.sndSubs = subs;
			ctrl.sldColorPickerSlider = slider;
			ctrl.csCompEffects = comp;
		}

		// a body band, placed from the top; the controller sets the final places
		static RectTransform Bar(string name, RectTransform body, float h)
		{
			// The sprite name is "bar_" plus the name after "Panel", so PanelTools1 gives
			// bar_tools1.
			RectTransform rt = Ui.Img(name, body, 0f, 0f, 720f, h, "bar_" + name.Substring(5).ToLower()).rectTransform;
			rt.pivot = new Vector2(0.5f, 1f);
			return rt;
		}

		static GameObject ZoomBtn(string name, Transform parent, float y, GameObject c, string dir)
		{
			// The sprite is "btn_" plus the name after "Btn", so BtnZoomPlus gives btn_zoomplus.
			// Both buttons share x 300.
			Image img = Ui.Img(name, parent, 300f, y, 100f, 100f, "btn_" + name.Substring(3).ToLower());
			pushButtonCustomTouch t = img.gameObject.AddComponent<pushButtonCustomTouch>();
			t.go = c;
			t.pushOnMethod = "PushZoomOn";
			t.pushOffMethod = "PushZoomOff";
			t.args = dir;
			t.pushSize = 1.1f;
			return img.gameObject;
		}

		// squashes on press and sends at once
		static void Arrow(string name, Transform parent, float x, GameObject c, string method)
		{
			// The arrows sit at y 170 on each side of the picker; the sprite name follows the same
			// "btn_" rule.
			PushButtonUpDown b = Ui.Img(name, parent, x, 170f, 80f, 120f, "btn_" + name.Substring(3).ToLower()).gameObject.AddComponent<PushButtonUpDown>();
			b.go = c;
			b.pushMethod = method;
			b.pushSize = 0.8f;
			b.pushEffectTime = 0.2f;
		}

		static GameObject YesNo(string name, Transform parent, GameObject c, string what, string ja, string en)
		{
			RectTransform panel;
			// Each yes/no window is 520x420, with the question above and Yes at -120, No at 120.
			GameObject win = Ui.Window(name, parent, 520f, 420f, out panel).gameObject;
			Ui.TxtLang("Text" + what, panel, 0f, 90f, 480f, 120f, ja, en);
			Ui.Btn("Btn" + what + "Yes", panel, -120f, -100f, 200f, 110f, c, "PushSound", "PushYes");
			Ui.Btn("Btn" + what + "No", panel, 120f, -100f, 200f, 110f, c, "PushSound", "PushNo");
			return win;
		}

		static compEffects.EffectSetting Effect(string name, Transform parent, float at)
		{
			// The effect prefab is a bare holder; its particleDeactive gets tm 1.5.
			GameObject go = Ui.Obj(name, parent, 0f, 0f, 10f);
			go.AddComponent<particleDeactive>().tm = 1.5f;
			compEffects.EffectSetting e = new compEffects.EffectSetting();
			e.prehabEffect = go;
			e.startTime = at;
			return e;
		}

		static compEffects.SoundSetting Sound(string clip, float at)
		{
			compEffects.SoundSetting s = new compEffects.SoundSetting();
			// The clip is built for the setting; the setting's startTime is the at argument.
			s.sound = Ui.Clip(clip, 1f);
			s.startTime = at;
			return s;
		}
	}
}
