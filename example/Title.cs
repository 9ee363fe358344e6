/*
 * Builds the title scene entirely in code: a camera, a canvas, a fade manager and a controller
 * object, then a background, a fixed-size body panel with the logo and buttons, an ad strip, and
 * hidden windows for settings, credits, the shop and purchase confirmation. Every button reaches
 * the controller object by method name, so each push and end string must match a method that
 * object handles. Once everything exists, the references the controller works with are copied into
 * its fields. Each call makes new objects, so calling it twice would duplicate the whole scene.
 */
using UnityEngine;
using UnityEngine.UI;
using PaintCraft.Utils;

namespace Example
{
	// Title scene: start, settings (sound sliders), credit, movie, more apps, shop and its confirm window.
	public static class Title
	{
		public static void Build()
		{
			Camera cam = Ui.MakeCamera("MainCamera", 5f);
			Canvas cnv = Ui.MakeCanvas("Canvas");
			new GameObject("FadeManager").AddComponent<FadeManager>();
			GameObject c = new GameObject("Controller");
			s01_controller ctrl = c.AddComponent<s01_controller>();
			Transform ct = cnv.transform;

			// The background spans the full canvas, whose height follows the screen aspect through
			// CanvasHeight. Its raycast is off so touches pass through to the buttons above it.
			Ui.Img("ImgBackground", ct, 0f, 0f, Ui.CanvasWidth, Ui.CanvasHeight(), "bg_title", false);
			// The body keeps a fixed 720 by 1280 design size, and every body position below is an
			// offset from its centre.
			RectTransform body = Ui.Rect("PanelBody", ct, 0f, 0f, 720f, 1280f);
			RectTransform ad = Ui.Img("PanelAd", ct, 0f, 0f, 720f, 100f, "ad_banner", false).rectTransform;

			// The logo starts with no sprite. The component added next receives Japanese and
			// English sprites, both 60 by 30 placeholders.
			Image logo = Ui.Img("ImgTitleLogo", body, 0f, 330f, 600f, 300f, (string)null, false);
			uguiChangeImageForLang logoLang = logo.gameObject.AddComponent<uguiChangeImageForLang>();
			logoLang.myImage = logo;
			logoLang.spJ = Ui.Spr("title_logo_ja", 60, 30);
			logoLang.spE = Ui.Spr("title_logo_en", 60, 30);
			logoLang.isLengthSustain = true;
			logoLang.ifSustainWidth = true;

			// Btn wires PushSound to the press and PushStart to the end after release, both sent
			// to the controller object.
			pushButtonCustom start = Ui.Btn("BtnStart", body, 0f, -120f, 400f, 160f, c, "PushSound", "PushStart");
			start.isOnlyPush = true;
			Ui.TxtLang("TextStart", start.transform, 0f, 0f, 380f, 100f, "はじめる", "Start");
			Ui.Btn("BtnSetting", body, -280f, -540f, 110f, 110f, c, "PushSound", "PushSetting");
			// The shop button starts hidden and is handed to the controller as btnShop.
			GameObject shop = Ui.Btn("BtnShop", body, 280f, -540f, 110f, 110f, c, "PushSound", "PushShop").gameObject;
			shop.SetActive(false);
			// Both marks sit at the same spot, y -560, and both are active when the build
			// finishes.
			GameObject markMono = Ui.Img("BtnMonoMark", body, 0f, -560f, 220f, 80f, "mark_mono", false).gameObject;
			GameObject markNoAds = Ui.Img("BtnNoAdsMark", body, 0f, -560f, 220f, 80f, "mark_noads", false).gameObject;

			RectTransform panel;
			// Window returns the dim layer, which is stored as the window. The inner panel comes
			// back through panel, and the rows below use it as their parent. The same variable is
			// reused for each later window.
			GameObject winSetting = Ui.Window("WinSetting", body, 600f, 760f, out panel).gameObject;
			Ui.TxtLang("TextSE", panel, -170f, 250f, 200f, 80f, "こうかおん", "Sound");
			// OnOff returns the knob animator of each switch. The controller keeps these as sldSE
			// and sldBGM.
			moveAnim sldSE = OnOff("SE", panel, 0f, 250f, c, "PushSE");
			Ui.TxtLang("TextBGM", panel, -170f, 120f, 200f, 80f, "おんがく", "Music");
			moveAnim sldBGM = OnOff("BGM", panel, 0f, 120f, c, "PushBGM");
			Ui.Btn("BtnCredit", panel, -180f, -60f, 160f, 100f, c, "PushSound", "PushCredit");
			Ui.Btn("BtnMovie", panel, 0f, -60f, 160f, 100f, c, "PushSound", "PushMovie");
			Ui.Btn("BtnRecomend", panel, 180f, -60f, 160f, 100f, c, "PushSound", "PushRecomend");
			Ui.Btn("BtnSettingClose", panel, 0f, -280f, 200f, 100f, c, "PushSound", "PushSettingWinClose");

			GameObject winCredit = Ui.Window("WinCredit", body, 600f, 900f, out panel).gameObject;
			Ui.TxtLang("TextCredit", panel, 0f, 100f, 560f, 600f, "クレジット\nえ・おと・プログラム", "Credits\nart, sound, program");
			// This close button is built from a plain Img with a pushButton carrying only
			// pushMethod. It has no end method, unlike the Btn buttons.
			pushButton close = Ui.Img("BtnCreditClose", panel, 0f, -360f, 200f, 100f, "btn_creditclose").gameObject.AddComponent<pushButton>();
			close.go = c;
			close.pushMethod = "PushCreditWinClose";

			// Passing "PanelWin" names the inner panel PanelWin instead of the derived PanelShop.
			// Its sprite name is still win_shop.
			GameObject winShop = Ui.Window("WinShop", body, 600f, 700f, out panel, "PanelWin").gameObject;
			Ui.TxtLang("TextShop", panel, 0f, 200f, 560f, 160f, "こうこくを けすことが できます", "Remove the ads");
			pushButtonCustom buy = Ui.Btn("BtnBuy", panel, 0f, 20f, 500f, 120f, c, "PushSound", "purchaseNoAdsPack");
			Ui.Txt("Text", buy.transform, 0f, 0f, 480f, 100f, "");
			Ui.Btn("BtnRestore", panel, 0f, -130f, 400f, 100f, c, "PushSound", "actionRestoreForIOS");
			Ui.Btn("BtnShopClose", panel, 0f, -270f, 200f, 100f, c, "PushSound", "PushShopWinClose");

			// The confirm dialog is built by hand rather than through Window. The panel image and
			// every message and button sit directly under the dim layer, not under the panel.
			Image confirm = Ui.Img("WinShopConfirm", body, 0f, 0f, Ui.CanvasWidth * 2f, Ui.CanvasHeight() * 2f, new Color(0f, 0f, 0f, 0.5f));
			Transform cf = confirm.transform;
			Ui.Img("PanelConfirm", cf, 0f, 0f, 560f, 500f, "win_confirm", true);
			// The four messages share one position, and the three OK buttons share another. All of
			// them start hidden, so at most one of each group should be shown at a time.
			Ui.TxtLang("TextSuccess", cf, 0f, 100f, 500f, 160f, "こうにゅう しました", "Thank you for your purchase").gameObject.SetActive(false);
			Ui.TxtLang("TextFailure", cf, 0f, 100f, 500f, 160f, "こうにゅう できませんでした", "The purchase did not complete").gameObject.SetActive(false);
			Ui.TxtLang("TextRetore", cf, 0f, 100f, 500f, 160f, "こうにゅうを ふくげん しました", "Your purchase was restored").gameObject.SetActive(false);
			Ui.TxtLang("TextReboot", cf, 0f, 100f, 500f, 160f, "アプリを さいきどう してください", "Please restart the app").gameObject.SetActive(false);
			Ui.Btn("BtnOkForReboot", cf, 0f, -130f, 200f, 100f, c, "PushSound", "showRebootDialog").gameObject.SetActive(false);
			Ui.Btn("BtnOk", cf, 0f, -130f, 200f, 100f, c, "PushSound", "actionConfirmOK").gameObject.SetActive(false);
			Ui.Btn("BtnReboot", cf, 0f, -130f, 200f, 100f, c, "PushSound", "actionReboot").gameObject.SetActive(false);
			// The dim layer is hidden only after its children exist, so the whole dialog starts
			// hidden.
			confirm.gameObject.SetActive(false);

			ctrl.cam = cam;
			ctrl.cnv = cnv;
			ctrl.panelBody = body;
			ctrl.panelAd = ad;
			ctrl.winSetting = winSetting;
			ctrl.winCredit = winCredit;
			ctrl.sldSE = sldSE;
			ctrl.sldBGM = sldBGM;
			ctrl.btnShop = shop;
			ctrl.btnMonoMark = markMono;
			ctrl.btnValrelioForNoAds = markNoAds;
			ctrl.winShop = winShop;
			ctrl.winShopConfirm = confirm.gameObject;
		}

		// an on/off switch: the track is the button, the knob slides to the left (on) or the right (off)
		static moveAnim OnOff(string what, Transform parent, float x, float y, GameObject c, string method)
		{
			// The pivot sits at the left edge (0, 0.5), so x places the track's left end. The knob
			// at anchoredPosition 0 therefore rests at the left, the on side. The knob is 120
			// wide, half of the 240 track.
			RectTransform track = Ui.Rect("Btn" + what, parent, x, y, 240f, 80f, 0f, 0.5f);
			track.gameObject.AddComponent<Image>().sprite = Ui.Spr("switch_track");
			pushButtonCustom b = track.gameObject.AddComponent<pushButtonCustom>();
			b.go = c;
			b.pushMethod = method;
			RectTransform knob = Ui.Rect("Sld" + what + "Knob", track, 0f, 0f, 120f, 80f, 0f, 0.5f);
			Image k = knob.gameObject.AddComponent<Image>();
			k.sprite = Ui.Spr("switch_knob");
			// The knob ignores raycasts so a tap on it still reaches the track's button.
			k.raycastTarget = false;
			// The animator sits on the track and moves the knob inside it over 0.25 s with an
			// ease-out curve.
			moveAnim m = track.gameObject.AddComponent<moveAnim>();
			m.recT = knob;
			m.Parent = track;
			m.moveSec = 0.25f;
			m.MovementType = TweenType.EaseOutQuad;
			return m;
		}
	}
}
