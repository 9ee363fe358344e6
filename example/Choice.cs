/*
 * Builds the choice scene in code: Build makes the camera, canvas, fade manager and a Controller
 * object, lays out five full-screen windows with sort and delete pop-ups, then fills the
 * s02_controller fields from what it built. MakePrefabs must run before Build, because Build
 * copies list1Item and list2Item into the controller. Every button sends a method name to the one
 * Controller object c. The two list prefabs share ListItem; the first also gets a check image with
 * its own handler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	// Choice scene: five windows in the controller's _Gamen order (world, works, detail, type, colouring style).
	public static class Choice
	{
		/// <summary>
		/// Prefab for a work in the works grid, with a check toggle; null until MakePrefabs has
		/// run.
		/// </summary>
		public static GameObject list1Item;
		/// <summary>
		/// Prefab for a picture type: frame and picture only, with no check.
		/// </summary>
		public static GameObject list2Item;

		// the list item prefabs (scene references in Unity, not Resources)
		public static void MakePrefabs()
		{
			// The name argument is null, so these prefabs live only in the two fields, not under a
			// resource path; the lambda builds the object.
			list1Item = Host.MakePrefab(null, () =>
			{
				GameObject root = ListItem("List1Item", "PushWork");
				// The check sits at (70, 70) on the 200x200 frame, near its top right corner, and
				// starts with the on sprite. The controller holds both check sprites in
				// imgCheckOnLists.
				Image check = Ui.Img("ImgCheck", root.transform, 70f, 70f, 60f, 60f, "list_check_on");
				pushButtonCustom cb = check.gameObject.AddComponent<pushButtonCustom>();
				cb.pushMethod = "PushSound";
				// This handler is separate from the frame's, so a press on the check sends
				// PushCheckOnList, while a press elsewhere on the item sends PushWork.
				cb.endMethod = "PushCheckOnList";
				return root;
			});
			list2Item = Host.MakePrefab(null, () => ListItem("List2Item", "PushType"));
		}

		// a list item: frame button sending endMethod with the item's args, and its picture "Image"
		static GameObject ListItem(string name, string endMethod)
		{
			// The frame is the root, so the PushButtonCustomList below receives presses anywhere
			// on the 200x200 item.
			Image root = Ui.Img(name, null, 0f, 0f, 200f, 200f, "list_frame");
			PushButtonCustomList b = root.gameObject.AddComponent<PushButtonCustomList>();
			b.pushMethod = "PushSound";
			b.endMethod = endMethod;
			b.pushSize = 1.1f;
			b.isOnlyPush = true;
			// The 180x180 picture leaves a 10-unit border inside the frame. It starts with the
			// no-image sprite.
			Ui.Img("Image", root.transform, 0f, 0f, 180f, 180f, "list_noimage", false);
			return root.gameObject;
		}

		public static void Build()
		{
			Camera cam = Ui.MakeCamera("MainCamera", 5f);
			Canvas cnv = Ui.MakeCanvas("Canvas");
			new GameObject("FadeManager").AddComponent<FadeManager>();
			// Every button below targets c, so this object must exist before the first Ui.Btn
			// call. Its fields stay unset until the end of Build.
			GameObject c = new GameObject("Controller");
			s02_controller ctrl = c.AddComponent<s02_controller>();
			Transform ct = cnv.transform;

			Ui.Img("ImgBackground", ct, 0f, 0f, Ui.CanvasWidth, Ui.CanvasHeight(), "bg_choice", false);
			RectTransform ad = Ui.Img("PanelAd", ct, 0f, 0f, 720f, 100f, "ad_banner", false).rectTransform;

			// world
			RectTransform winWorld = Ui.Rect("WinWorld", ct, 0f, 0f, 720f, 1280f);
			Ui.TxtLang("TextWorld", winWorld, 0f, 480f, 500f, 100f, "どこで あそぶ？", "Where to play?");
			// The world buttons sit 260 units apart and pass "1", "2" and "3" to PushWorld.
			Ui.Btn("BtnWorld1", winWorld, 0f, 260f, 500f, 220f, c, "PushSound", "PushWorld", "1");
			Ui.Btn("BtnWorld2", winWorld, 0f, 0f, 500f, 220f, c, "PushSound", "PushWorld", "2");
			Ui.Btn("BtnWorld3", winWorld, 0f, -260f, 500f, 220f, c, "PushSound", "PushWorld", "3");
			// Each window has a back button at the same top-left spot (-290, 560), and each one
			// sends PushBack.
			Ui.Btn("BtnBackWorld", winWorld, -290f, 560f, 120f, 120f, c, "PushSound", "PushBack");

			// works
			RectTransform winWorks = Ui.Rect("WinWorks", ct, 0f, 0f, 720f, 1280f);
			GridLayoutGroup gridWorks = Grid("GridWorks", winWorks);
			Ui.Btn("BtnPaint", winWorks, -180f, -520f, 300f, 140f, c, "PushSound", "PushPaint");
			Ui.Btn("BtnPlay", winWorks, 180f, -520f, 300f, 140f, c, "PushSound", "PushPlay");
			// Sort mirrors the back button at the top right.
			Ui.Btn("BtnSort", winWorks, 290f, 560f, 120f, 120f, c, "PushSound", "PushSort");
			Ui.Btn("BtnBackWorks", winWorks, -290f, 560f, 120f, 120f, c, "PushSound", "PushBack");
			RectTransform panel;
			// The sort window is a child of winWorks, so it shows and hides with it. panel
			// receives the window's inner panel and is reused below for the delete window.
			GameObject winSort = Ui.Window("WinSort", winWorks, 500f, 700f, out panel).gameObject;
			Ui.TxtLang("TextSort", panel, 0f, 280f, 400f, 80f, "ならべかた", "Sort");
			GameObject[] btnSorts = new GameObject[3];
			string[] sortNames = { "New", "Star", "Type" };
			for (int i = 0; i < 3; i++)
			{
				// The buttons are stacked from y 150 in steps of 130: New at 150, Star at 20 and
				// Type at -110. Each sends its index "0" to "2" to PushSortBtn, and btnSorts keeps
				// that order.
				btnSorts[i] = Ui.Btn("BtnSort" + sortNames[i], panel, 0f, 150f - i * 130f, 400f, 110f, c, "PushSound", "PushSortBtn", i.ToString()).gameObject;
			}
			// The mark starts as a child of the New button, btnSorts[0].
			GameObject sortCheck = Ui.Img("ImgSortCheck", btnSorts[0].transform, -160f, 0f, 60f, 60f, "sort_check", false).gameObject;
			Ui.Btn("BtnSortClose", panel, 0f, -270f, 200f, 100f, c, "PushSound", "PushSortWinClose");

			// detail
			RectTransform winDetail = Ui.Rect("WinDetail", ct, 0f, 0f, 720f, 1280f);
			Image imgDetail = Ui.Img("ImgDetail", winDetail, 0f, 150f, 560f, 560f, "detail_noimage", false);
			// The on and off check buttons share one place and one PushCheck handler, and
			// goDetailCheck holds them as [on, off].
			GameObject checkOn = Ui.Btn("BtnDetailCheckOn", winDetail, -250f, -250f, 110f, 110f, c, "PushSound", "PushCheck").gameObject;
			GameObject checkOff = Ui.Btn("BtnDetailCheckOff", winDetail, -250f, -250f, 110f, 110f, c, "PushSound", "PushCheck").gameObject;
			// The panel is fully transparent but still takes touches. Its inputterTouchPosV2 sends
			// down, drag and over to c as StarDown, StarDrag and StarOver.
			Image starPanel = Ui.Img("PanelStar", winDetail, 60f, -250f, 360f, 120f, new Color(1f, 1f, 1f, 0f));
			inputterTouchPosV2 starIn = starPanel.gameObject.AddComponent<inputterTouchPosV2>();
			starIn.call_PushBtn = c;
			starIn.orgMethod_Down = "StarDown";
			starIn.orgMethod_Drag = "StarDrag";
			starIn.orgMethod_Over = "StarOver";
			Image[] stars = new Image[3];
			for (int i = 0; i < 3; i++)
			{
				// Stars ImgStar1 to ImgStar3 sit at x -120, 0 and 120 inside the panel, and all
				// start off.
				stars[i] = Ui.Img("ImgStar" + (i + 1), starPanel.transform, -120f + i * 120f, 0f, 100f, 100f, "star_off", false);
			}
			Ui.Btn("BtnDelete", winDetail, 250f, -450f, 120f, 120f, c, "PushSound", "PushDetailDeleteWin");
			Ui.Btn("BtnBackDetail", winDetail, -290f, 560f, 120f, 120f, c, "PushSound", "PushBack");
			// The delete confirmation is nested in winDetail, so it is hidden whenever the detail
			// window is.
			GameObject winDelete = Ui.Window("WinDetailDelete", winDetail, 560f, 460f, out panel).gameObject;
			Ui.TxtLang("TextDelete", panel, 0f, 100f, 500f, 120f, "けしても いい？", "Delete this picture?");
			Ui.Btn("BtnDeleteYes", panel, -130f, -120f, 200f, 110f, c, "PushSound", "PushDetailDeleteYes");
			Ui.Btn("BtnDeleteNo", panel, 130f, -120f, 200f, 110f, c, "PushSound", "PushDetailDeleteNo");

			// picture type
			RectTransform winType = Ui.Rect("WinType", ct, 0f, 0f, 720f, 1280f);
			GridLayoutGroup gridTypes = Grid("GridTypes", winType);
			Ui.Btn("BtnBackType", winType, -290f, 560f, 120f, 120f, c, "PushSound", "PushBack");

			// colouring style (0: colouring picture with outline and bucket, 1: free drawing)
			RectTransform winNurikata = Ui.Rect("WinNurikata", ct, 0f, 0f, 720f, 1280f);
			// PushNurikata gets "0" for the outline-and-bucket style and "1" for free drawing.
			Ui.Btn("BtnNurikata0", winNurikata, 0f, 180f, 500f, 260f, c, "PushSound", "PushNurikata", "0");
			Ui.Btn("BtnNurikata1", winNurikata, 0f, -180f, 500f, 260f, c, "PushSound", "PushNurikata", "1");
			Ui.Btn("BtnBackNurikata", winNurikata, -290f, 560f, 120f, 120f, c, "PushSound", "PushBack");

			// The flash is created after every window, so it is the canvas's last child and draws
			// above them.
			Image flash = Ui.Img("ImgFlash", ct, 0f, 0f, Ui.CanvasWidth, Ui.CanvasHeight(), Color.white);

			ctrl.cam = cam;
			ctrl.cnv = cnv;
			ctrl.panelAd = ad;
			// This order is the window index the controller uses: 0 world, 1 works, 2 detail, 3
			// type, 4 colouring style.
			ctrl.windows = new RectTransform[] { winWorld, winWorks, winDetail, winType, winNurikata };
			ctrl.imgFlash = flash;
			// Index 0 is the works grid and index 1 the types grid.
			ctrl.grids = new GridLayoutGroup[] { gridWorks, gridTypes };
			ctrl.prehabList1Item = list1Item;
			ctrl.prehabList2Item = list2Item;
			// Index 0 is the on sprite and 1 the off sprite; spDetailStar below keeps the same
			// on-first order.
			ctrl.imgCheckOnLists = new Sprite[] { Ui.Spr("list_check_on"), Ui.Spr("list_check_off") };
			ctrl.winSort = winSort;
			ctrl.btnSorts = btnSorts;
			ctrl.imgSortCheck = sortCheck;
			ctrl.imgDetail = imgDetail;
			ctrl.imgDetailStar = stars;
			ctrl.panelStar = starPanel.rectTransform;
			ctrl.goDetailCheck = new GameObject[] { checkOn, checkOff };
			ctrl.spDetailStar = new Sprite[] { Ui.Spr("star_on"), Ui.Spr("star_off") };
			ctrl.winDetailDelete = winDelete;
			ctrl.scrollTime = 0.4f;
		}

		/// <summary>
		/// The grid area is 660x900, raised 40 units. With 200-unit cells and 20 spacing, three
		/// columns fit (3·200 + 2·20 = 640 ≤ 660) and four rows fit (4·200 + 3·20 = 860 ≤ 900).
		/// </summary>
		static GridLayoutGroup Grid(string name, Transform parent)
		{
			RectTransform rt = Ui.Rect(name, parent, 0f, 40f, 660f, 900f);
			GridLayoutGroup g = rt.gameObject.AddComponent<GridLayoutGroup>();
			g.cellSize = new Vector2(200f, 200f);
			g.spacing = new Vector2(20f, 20f);
			return g;
		}
	}
}
