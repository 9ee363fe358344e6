/*
 * Drives the choice scene end to end through a GameRun harness. Each test seeds saved works with
 * Work and then feeds scripted commands to Do: clicks, waits in seconds, pointer down, up and drag
 * at local x and y, key presses, and messages sent to a named object. It then reads state back by
 * object name: which windows are active, which sprites are shown, which w*.png files sit in the
 * data folder, and what PlayerPrefs hold. Each test opens its own GameRun in a using declaration,
 * so it is disposed when the test ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// Choice scene: worlds, works list, detail, new picture, play, back, rating prompt.
	public class ChoiceTests
	{
		// a saved work made by the game's own record writer, then ticked/starred as the game renames it
		static string Work(int world, int type, int star = 0, bool use = true)
		{
			// addNewWork saves an 8x8 texture as a new work, and setDetailInfo applies the tick
			// and star values to it. The name it returns is the thumbnail file name that
			// StarBandsByTouchAndDragAndNoSaveWithoutChange compares against Files.
			return AndroidInfo.setDetailInfo(AndroidInfo.addNewWork(world, type, new Texture2D(8, 8)).fileName, use, star);
		}


		/// <summary>
		/// activeInHierarchy is used, so an object inside a hidden window counts as off even when
		/// it is itself active.
		/// </summary>
		static bool On(GameRun g, string name) { return g.Find(name).activeInHierarchy; }
		static string Sprite(GameRun g, string name) { return g.Find(name).GetComponent<Image>().sprite.name; }
		/// <summary>
		/// Sorted ordinally so that expected strings stay stable; each work appears as two files,
		/// its thumbnail and the matching _full picture.
		/// </summary>
		static string Files(GameRun g) { return string.Join(" ", Directory.GetFiles(g.Data, "w*.png").Select(Path.GetFileName).OrderBy(s => s, StringComparer.Ordinal)); }
		/// <summary>
		/// Counts every "rating dialog shown" line printed since the run began, so within a test
		/// the count only grows.
		/// </summary>
		static int Rated(GameRun g) { return Regex.Matches(g.Printed, "rating dialog shown").Count; }
		/// <summary>
		/// Gives 0 to 3: the number of ImgStar1 to ImgStar3 that show star_on.
		/// </summary>
		static int Stars(GameRun g) { return Enumerable.Range(1, 3).Count(i => Sprite(g, "ImgStar" + i) == "star_on"); }

		/// <summary>
		/// i is the sibling index under GridWorks and includes hidden items, unlike Items, which
		/// skips inactive ones.
		/// </summary>
		static Image Item(GameRun g, int i, string part) { return g.Find("GridWorks").transform.GetChild(i).Find(part).GetComponent<Image>(); }

		// serial numbers of the shown list items, in sibling order (read from their thumbnails)
		static string Items(GameRun g)
		{
			var l = new List<string>();
			foreach (Transform t in g.Find("GridWorks").transform)
				if (t.gameObject.activeSelf) l.Add(Regex.Match(t.Find("Image").GetComponent<Image>().sprite.name, @"_n0*(\d+)_").Groups[1].Value);
			return string.Join(" ", l);
		}

		[Fact]
		public void WorldShowsTypesWithoutWorksElseWorksBehindFlash()
		{
			using var g = new GameRun();
			Work(3, 2);
			// World 1 holds no works, so once the flash ends the type picker opens. World 3 holds
			// the one work, so at 546 it goes straight to the works list.
			g.Do("click BtnStart", "wait 1.5", "down BtnWorld1 0 0", "up BtnWorld1 0 0", "wait 0.1");
			Assert.True(On(g, "ImgFlash") && On(g, "WinWorld"));
			g.Do("wait 0.5");
			Assert.False(On(g, "ImgFlash") || On(g, "WinWorld"));
			Assert.True(On(g, "WinType"));
			Assert.Equal(3, g.Find("GridTypes").transform.childCount);
			g.Do("click BtnBackType", "wait 0.5", "click BtnWorld3", "wait 0.5");
			Assert.True(On(g, "WinWorks"));
			Assert.Equal("1", Items(g));
		}

		[Fact]
		public void WorksListThumbnailsAndTickRenamesFiles()
		{
			using var g = new GameRun();
			Work(1, 1);
			Work(1, 2);
			g.ToWorld(1);
			Assert.Equal("w1_t02_n0002_u1_s0", Item(g, 0, "Image").sprite.name);
			Assert.Equal("2 1", Items(g));
			// #1 is the second grid child: the older work, serial 1, because the list shows the
			// newest first. Clearing its tick renames both of its files from u1 to u0.
			g.Do("click GridWorks/#1/ImgCheck");
			Assert.Equal("w1_t01_n0001_u0_s0.png w1_t01_n0001_u0_s0_full.png w1_t02_n0002_u1_s0.png w1_t02_n0002_u1_s0_full.png", Files(g));
			Assert.Equal("list_check_off", Item(g, 1, "ImgCheck").sprite.name);
			// Only one ticked entry remains after the untick. Ticking again at 564 brings the
			// count back to two.
			Assert.Equal(2, AndroidInfo.getWorkCount(1, true).Single().num);
			g.Do("click GridWorks/#1/ImgCheck");
			Assert.Equal(2, AndroidInfo.getWorkCount(1, true).Count);
		}

		[Fact]
		public void SortOrdersNewestStarsTypeAreSavedAndFollowStarChanges()
		{
			using var g = new GameRun();
			Work(1, 2, 1);
			Work(1, 1, 3);
			Work(1, 3, 0);
			Work(1, 1, 1);
			Work(2, 1, 3);
			g.ToWorld(1);
			Assert.Equal("4 3 2 1", Items(g));
			// The chosen sort applies only once the sort window closes, so the order is unchanged
			// here.
			g.Do("click BtnSort", "click BtnSortStar");
			Assert.Equal("4 3 2 1", Items(g));
			g.Do("click BtnSortClose");
			// By stars, highest first: serial 2 (3 stars), then 4 and 1 (1 star each, newer
			// first), then 3 (0 stars). Serial 5 belongs to world 2 and is never listed.
			Assert.Equal("2 4 1 3", Items(g));
			Assert.Equal(1, PlayerPrefs.GetInt("prefKeyCatalogSort", 0));
			g.Do("click BtnSort", "click BtnSortType", "click BtnSortClose");
			// By type, lowest first: 4 and 2 (type 1, newer first), then 1 (type 2), then 3 (type
			// 3).
			Assert.Equal("4 2 1 3", Items(g));
			Assert.Equal("BtnSortType", g.Find("ImgSortCheck").transform.parent.name);
			// Leaving to the title and coming back shows that the star sort and its check mark
			// were saved.
			g.Do("click BtnSort", "click BtnSortStar", "click BtnSortClose", "click BtnBackWorks", "wait 0.5", "click BtnBackWorld", "wait 1.5", "click BtnStart", "wait 1.5", "click BtnWorld1", "wait 0.5");
			Assert.Equal("2 4 1 3", Items(g));
			Assert.Equal("BtnSortStar", g.Find("ImgSortCheck").transform.parent.name);
			// #3 is serial 3 with 0 stars. A press at x 150 falls in the three-star band, so
			// serial 3 now ties serial 2 and, being newer, leads the list.
			g.Do("click GridWorks/#3", "wait 0.5", "down PanelStar 150 0", "click BtnBackDetail", "wait 0.5");
			Assert.Equal("3 2 4 1", Items(g));
		}

		[Fact]
		public void DetailShowsPictureAndSavesTickAndStarsOnLeaving()
		{
			using var g = new GameRun();
			Work(1, 2);
			g.ToWorld(1);
			g.Do("click GridWorks/#0", "wait 0.5");
			Assert.True(On(g, "WinDetail"));
			Assert.Equal("w1_t02_n0001_u1_s0_full", Sprite(g, "ImgDetail"));
			Assert.True(On(g, "BtnDetailCheckOn") && !On(g, "BtnDetailCheckOff"));
			g.Do("click BtnDetailCheckOn");
			Assert.True(On(g, "BtnDetailCheckOff") && !On(g, "BtnDetailCheckOn"));
			// Toggling the tick in the detail view changes only the buttons; the files keep u1
			// until the detail view is left at 607.
			Assert.Equal("w1_t02_n0001_u1_s0.png w1_t02_n0001_u1_s0_full.png", Files(g));
			g.Do("click BtnBackDetail", "wait 0.5");
			Assert.True(On(g, "WinWorks"));
			Assert.Equal("w1_t02_n0001_u0_s0.png w1_t02_n0001_u0_s0_full.png", Files(g));
			Assert.Equal("list_check_off", Item(g, 0, "ImgCheck").sprite.name);
			Assert.Empty(AndroidInfo.getWorkCount(1, true));
			// x 0 lies in the two-star band, so leaving the detail view renames both files to s2.
			g.Do("click GridWorks/#0", "wait 0.5", "down PanelStar 0 0", "click BtnBackDetail", "wait 0.5");
			Assert.Equal("w1_t02_n0001_u0_s2.png w1_t02_n0001_u0_s2_full.png", Files(g));
		}

		[Fact]
		public void StarBandsByTouchAndDragAndNoSaveWithoutChange()
		{
			using var g = new GameRun();
			string f = Work(1, 1, 1);
			g.ToWorld(1);
			g.Do("click GridWorks/#0", "wait 0.5");
			Assert.Equal(1, Stars(g));
			// Each pair gives a press x and the stars it yields, at both edges of every band: x up
			// to -128 gives 0, -127 to -53 gives 1, -52 to 75 gives 2, and 76 and above gives 3.
			var bands = new[] { (-170, 0), (-128, 0), (-127, 1), (-53, 1), (-52, 2), (75, 2), (76, 3), (170, 3) };
			foreach (var (x, n) in bands)
			{
				g.Do("down PanelStar " + x + " 0");
				Assert.Equal(n, Stars(g));
			}
			// A press at -100 gives one star, and dragging to 30 then shows two. The later drags
			// to 200, -400 and -100 are asserted to leave two shown.
			g.Do("down PanelStar -100 0", "drag PanelStar 30 0");
			Assert.Equal(2, Stars(g));
			g.Do("drag PanelStar 200 0");
			Assert.Equal(2, Stars(g));
			g.Do("drag PanelStar -400 0");
			Assert.Equal(2, Stars(g));
			g.Do("drag PanelStar -100 0", "click BtnBackDetail", "wait 0.5");
			// The files still carry f's original name, and the full picture's name is derived from
			// it by changeDetailImage, so leaving the detail view renamed nothing.
			Assert.Equal(f + " " + AndroidInfo.changeDetailImage(f), Files(g));
		}

		[Fact]
		public void DeleteAsksThenRemovesBothFilesAndHidesItem()
		{
			using var g = new GameRun();
			Work(1, 1);
			Work(1, 2);
			g.ToWorld(1);
			g.Do("click GridWorks/#0", "wait 0.5", "click BtnDelete");
			Assert.True(On(g, "WinDetailDelete"));
			g.Do("click BtnDeleteNo");
			Assert.False(On(g, "WinDetailDelete"));
			// Answering no keeps both works, two files each.
			Assert.Equal(4, Directory.GetFiles(g.Data, "w*.png").Length);
			g.Do("click BtnDelete", "click BtnDeleteYes", "wait 0.5");
			Assert.True(On(g, "WinWorks"));
			// #0 was the newest work, serial 2, so only serial 1's pair of files remains and its
			// list item is the only one shown.
			Assert.Equal("w1_t01_n0001_u1_s0.png w1_t01_n0001_u1_s0_full.png", Files(g));
			Assert.Equal("1", Items(g));
		}

		[Fact]
		public void NewPictureGoesThroughTypesAndStyleToPaint()
		{
			using var g = new GameRun();
			Work(3, 1);
			g.ToWorld(3);
			g.Do("click BtnPaint", "wait 0.5");
			Assert.True(On(g, "WinType"));
			Transform types = g.Find("GridTypes").transform;
			Assert.Equal(6, types.childCount);
			Assert.Equal("icon/w3_06", types.GetChild(5).Find("Image").GetComponent<Image>().sprite.name);
			g.Do("click GridTypes/#3", "wait 0.5");
			Assert.True(On(g, "WinNurikata"));
			g.Do("click BtnNurikata1", "wait 1.5");
			Assert.Equal(AndroidInfo.Scene_03Paint, Host.ActiveScene);
			// #3 is the fourth type, so the stored type is 4, and BtnNurikata1 gives paint style
			// 1.
			Assert.Equal((3, 4, 1), (AndroidInfo.getWorld(), AndroidInfo.getType(), AndroidInfo.getNurieType()));
		}

		[Fact]
		public void PlayStartsWorldAndBackReturnsToTitle()
		{
			using var g = new GameRun();
			Work(2, 1);
			g.ToWorld(2);
			g.Do("click BtnPlay", "wait 1.5");
			Assert.Equal(AndroidInfo.Scene_04Play, Host.ActiveScene);
			Assert.Equal(2, AndroidInfo.getWorld());
			// After BtnBack, the Escape that follows is what brings the run to the title scene.
			g.Do("click BtnBack", "wait 1.5", "key Escape", "wait 1.5");
			Assert.Equal(AndroidInfo.Scene_01Title, Host.ActiveScene);
		}

		[Fact]
		public void BackWalksPanelsClosingWindowsFirst()
		{
			using var g = new GameRun();
			Work(1, 1);
			g.ToWorld(1);
			g.Do("click BtnSort", "key Escape");
			Assert.False(On(g, "WinSort"));
			Assert.True(On(g, "WinWorks"));
			// From the style window, two Escapes 0.15 s apart and then a wait end on the type
			// picker.
			g.Do("click BtnPaint", "wait 0.5", "click GridTypes/#0", "wait 0.5", "key Escape", "wait 0.15", "key Escape", "wait 0.5");
			Assert.True(On(g, "WinType"));
			g.Do("key Escape", "wait 0.5");
			Assert.True(On(g, "WinWorks"));
			g.Do("click GridWorks/#0", "wait 0.5", "click BtnDelete", "key Escape");
			Assert.False(On(g, "WinDetailDelete"));
			Assert.True(On(g, "WinDetail"));
			g.Do("key Escape", "wait 0.5", "key Escape", "wait 0.5");
			Assert.True(On(g, "WinWorld"));
			// World 2 holds no works, and Escape from what it opens returns to the world window.
			g.Do("click BtnWorld2", "wait 0.5", "key Escape", "wait 0.5");
			Assert.True(On(g, "WinWorld"));
			// Walking back through every panel leaves the one saved work untouched.
			Assert.Single(Directory.GetFiles(g.Data, "w*_full.png"));
			g.Do("key Escape", "wait 1.5");
			Assert.Equal(AndroidInfo.Scene_01Title, Host.ActiveScene);
		}

		[Fact]
		public void RatingPromptAfterTwoGamesUntilNever()
		{
			using var g = new GameRun();
			Work(1, 1);
			g.Do("click BtnStart", "wait 1.5");
			for (int i = 0; i < 2; i++)
			{
				Assert.Equal(0, Rated(g));
				// Each round opens world 1, plays, and comes back; the prompt must not appear
				// before the second round ends.
				g.Do("click BtnWorld1", "wait 0.5", "click BtnPlay", "wait 1.5", "click BtnBack", "wait 1.5");
			}
			Assert.Equal(1, Rated(g));
			// Showing the prompt stores its date, and the PleaseNever answer stores the flag that
			// stops further prompts.
			Assert.NotEqual("", PlayerPrefs.GetString("prefKeyLastPleaseDate", ""));
			g.Do("send PleaseListener PleaseNever");
			Assert.Equal(1, PlayerPrefs.GetInt("prefKeyPleaseNever", 0));
		}

		static void Reenter(GameRun g, string lastDate = null)
		{
			g.Do("click BtnBackWorld", "wait 1.5");
			// Overwriting the stored prompt date between leaving and re-entering makes it look as
			// if that prompt was shown at an earlier time.
			if (lastDate != null) PlayerPrefs.SetString("prefKeyLastPleaseDate", lastDate);
			g.Do("click BtnStart", "wait 1.5");
		}

		/// <summary>
		/// The stored date text must parse with the game's own format, as 751 parses it, so it is
		/// written with that format from UTC now minus the given minutes.
		/// </summary>
		static string Ago(double minutes) { return DateTime.UtcNow.AddMinutes(-minutes).ToString(Valrelio.EduApp35.Define.dateFormat); }

		[Fact]
		public void RatingPromptIntervalAndAnswers()
		{
			using var g = new GameRun();
			// With a games count of 1 no prompt appears; at 748 a count of 2 gives the first
			// prompt on re-entry.
			PlayerPrefs.SetInt("prefKeyHowManyGames", 1);
			g.Do("click BtnStart", "wait 1.5");
			Assert.Equal(0, Rated(g));
			Assert.Equal("", PlayerPrefs.GetString("prefKeyLastPleaseDate", ""));
			PlayerPrefs.SetInt("prefKeyHowManyGames", 2);
			Reenter(g);
			Assert.Equal(1, Rated(g));
			DateTime d = DateTime.ParseExact(PlayerPrefs.GetString("prefKeyLastPleaseDate", ""), Valrelio.EduApp35.Define.dateFormat, null);
			Assert.True(Math.Abs((DateTime.UtcNow - d).TotalMinutes) < 1);
			Reenter(g);
			Assert.Equal(1, Rated(g));
			int interval = PlatformUtility.getPleaseRateInterval();
			// The interval is in minutes: a prompt dated 5 minutes short of it is too recent,
			// while one dated a minute past it at 758 prompts again.
			Reenter(g, Ago(interval - 5));
			Assert.Equal(1, Rated(g));
			Reenter(g, Ago(interval + 1));
			Assert.Equal(2, Rated(g));
			g.Do("send PleaseListener PleaseRater");
			Reenter(g, Ago(interval + 1));
			Assert.Equal(3, Rated(g));
			// After PleaseRater the prompt still returns once the interval passes; after PleaseNow
			// it does not.
			g.Do("send PleaseListener PleaseNow");
			Reenter(g, Ago(interval + 1));
			Assert.Equal(3, Rated(g));
		}
	}
}
