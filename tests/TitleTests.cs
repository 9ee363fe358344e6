/*
 * Drives the Title scene through GameRun with clicks, key presses and waits. It checks which
 * windows are active, the printed movie, ad, sound, store and URL lines, PlayerPrefs values and
 * the active scene. Calling Example.Game.Start again on the same g.Data restarts the game, showing
 * which settings and purchases persist. Passing "en" to GameRun selects the English movie and
 * texts.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Valrelio.EduApp35;
using Xunit;

namespace Tests
{
	// Title scene: start, settings, credit, managers, shop.
	public class TitleTests
	{
		static bool On(GameRun g, string name) { return g.Find(name).activeInHierarchy; }
		/// <summary>
		/// Escapes part so it is matched as plain text and counts its non-overlapping occurrences.
		/// </summary>
		static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }
		/// <summary>
		/// Reads the slider knob x for "SE" or "BGM". The tests expect 120 when that sound is off
		/// and 0 when music is back at volume 1.
		/// </summary>
		static float KnobX(GameRun g, string what) { return ((RectTransform)g.Find("Sld" + what + "Knob").transform).anchoredPosition.x; }
		static AudioSource Music(GameRun g) { return g.Find("SoundObj").GetComponent<AudioSource>(); }

		[Fact]
		public void StartPlaysMovieShowsBannerAndFadesToChoice()
		{
			using var g = new GameRun();
			g.Do("click BtnStart");
			// The scene stays on Title until the 1.5 s wait is over.
			Assert.Equal(AndroidInfo.Scene_01Title, Host.ActiveScene);
			g.Do("wait 1.5");
			Assert.Equal(AndroidInfo.Scene_02Choice, Host.ActiveScene);
			Assert.Contains("movie: intromovie.mp4", g.Printed);
			Assert.Contains("ads: banner shown", g.Printed);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void MovieOnlyOnFirstPlayAndInPlayersLanguage()
		{
			using (var g = new GameRun())
			{
				g.Do("click BtnStart", "wait 1.5", "click BtnBackWorld", "wait 1.5");
				Assert.Equal(AndroidInfo.Scene_01Title, Host.ActiveScene);
				g.Do("click BtnStart", "wait 1.5");
				Assert.Equal(AndroidInfo.Scene_02Choice, Host.ActiveScene);
				// Two starts in one run play the movie once but show the banner each time.
				Assert.Equal(1, Count(g.Printed, "movie: "));
				Assert.Equal(2, Count(g.Printed, "ads: banner shown"));
			}
			using var e = new GameRun("en");
			e.Do("click BtnStart", "wait 1.5");
			// A new run in English asks for the _en movie.
			Assert.Contains("movie: intromovie_en.mp4", e.Printed);
		}

		[Fact]
		public void BackKeyClosesCreditThenSettingThenQuits()
		{
			using var g = new GameRun();
			// Escape closes the topmost window first: credit, then setting, and only with none
			// open does it request a quit.
			g.Do("click BtnSetting", "click BtnCredit", "key Escape");
			Assert.False(On(g, "WinCredit"));
			Assert.True(On(g, "WinSetting"));
			g.Do("key Escape");
			Assert.False(On(g, "WinSetting"));
			Assert.False(Host.QuitRequested);
			g.Do("key Escape");
			Assert.True(Host.QuitRequested);
		}

		[Fact]
		public void SettingsSwitchSoundOffAndMusicOff()
		{
			using var g = new GameRun();
			g.Do("click BtnSetting");
			Assert.True(On(g, "WinSetting"));
			int before = Count(g.Printed, "sound: ");
			g.Do("click BtnSE", "click BtnSettingClose", "click BtnSetting", "click BtnBGM");
			// SE is switched off by the first click, so none of the later clicks print a sound
			// line.
			Assert.Equal(before, Count(g.Printed, "sound: "));
			// Off is stored as -1.
			Assert.Equal(-1, PlayerPrefs.GetInt("prefKeySe", 0));
			Assert.Equal(120f, KnobX(g, "SE"), 1);
			Assert.Equal(120f, KnobX(g, "BGM"), 1);
			Assert.False(Music(g).isPlaying);
			Assert.Equal(0f, Music(g).volume);
		}

		[Fact]
		public void SoundSettingsSlideAreSavedAndSurviveRestart()
		{
			using var g = new GameRun();
			// Holding the SE button down leaves the knob partway between 0 and 120 while it
			// slides.
			g.Do("click BtnSetting", "down BtnSE 0 0");
			float mid = KnobX(g, "SE");
			Assert.True(mid > 0f && mid < 120f);
			g.Do("wait 0.3", "click BtnBGM");
			Assert.Equal(-1, PlayerPrefs.GetInt("prefKeyBgm", 0));
			Example.Game.Start(g.Data, "ja");
			// After the restart both knobs load at 120, and going to Choice plays no sound or
			// music.
			Assert.Equal(120f, KnobX(g, "SE"), 1);
			Assert.Equal(120f, KnobX(g, "BGM"), 1);
			int before = Count(g.Printed, "sound: ");
			g.Do("click BtnSetting", "click BtnStart", "wait 1.5");
			Assert.Equal(before, Count(g.Printed, "sound: "));
			Assert.False(Music(g).isPlaying);
			g.Do("click BtnBackWorld", "wait 1.5", "click BtnSetting", "click BtnBGM", "click BtnSE");
			// Turning BGM and SE back on restarts music at volume 1, and the SE click itself is
			// the last sound printed.
			Assert.True(Music(g).isPlaying);
			Assert.Equal(1f, Music(g).volume);
			Assert.Equal(0f, KnobX(g, "BGM"), 1);
			Assert.EndsWith("sound: se_button", g.Printed.TrimEnd());
		}

		[Fact]
		public void CreditMovieAndMoreApps()
		{
			using var g = new GameRun("en");
			g.Do("click BtnSetting", "click BtnCredit");
			Assert.True(On(g, "WinCredit"));
			Assert.Equal("Credits\nart, sound, program", g.Find("TextCredit").GetComponent<UnityEngine.UI.Text>().text);
			g.Do("click BtnCreditClose");
			Assert.False(On(g, "WinCredit"));
			g.Do("click BtnMovie", "click BtnRecomend");
			// The banner is hidden right before the movie line. Carriage returns are removed so
			// the check holds with either line ending.
			Assert.Contains("ads: banner hidden\nmovie: intromovie_en.mp4", g.Printed.Replace("\r", ""));
			// The recommend button opens a URL while staying on Title.
			Assert.Contains("open url: ", g.Printed);
			Assert.Equal(AndroidInfo.Scene_01Title, Host.ActiveScene);
		}

		[Fact]
		public void ManagersAreMadeOnceAndSurviveSceneLoads()
		{
			using var g = new GameRun();
			g.Do("click BtnStart", "wait 1.5", "click BtnBackWorld", "wait 1.5");
			string tree = Host.Tree();
			foreach (string m in new[] { "ValrelioAccessLogger", "GoogleMobileAdsManager", "GAv4", "PleaseListener", "Purchaser" })
			{
				// After a round trip to Choice, each manager appears exactly once as an active
				// root line in the tree, and the store reports ready only once.
				Assert.Single(Regex.Matches(tree, "^" + m + " \\[on\\]", RegexOptions.Multiline));
			}
			Assert.Equal(1, Count(g.Printed, "store: ready"));
			Assert.True(On(g, "BtnShop"));
		}

		[Fact]
		public void ShopUnpaidBuyAndRestoreShowFailure()
		{
			using var g = new GameRun();
			Assert.True(On(g, "BtnShop"));
			g.Do("click BtnShop");
			Assert.Equal("「広告なし」を購入 ¥120", g.Find("PanelWin/BtnBuy/Text").GetComponent<UnityEngine.UI.Text>().text);
			foreach (string btn in new[] { "BtnBuy", "BtnRestore" })
			{
				// Without payment, buy and restore each show only the failure text and a plain OK,
				// which closes the confirm window. Nothing sets the no-ads key to the unlock
				// value.
				g.Do("click " + btn);
				Assert.True(On(g, "TextFailure"));
				Assert.True(On(g, "BtnOk"));
				Assert.False(On(g, "TextSuccess") || On(g, "TextRetore") || On(g, "BtnOkForReboot"));
				g.Do("click BtnOk");
				Assert.False(On(g, "WinShopConfirm"));
			}
			Assert.Contains("store: purchase of noads_pack failed", g.Printed);
			Assert.Contains("store: restore found no purchases", g.Printed);
			Assert.NotEqual(Define.prefValueUnlockInt, PlayerPrefs.GetInt(Purchaser.kProductIDNoadsPack, 0));
		}

		[Fact]
		public void PaidPurchaseAsksRebootAndDropsShopAndBanner()
		{
			using (var e = new GameRun("en"))
			{
				e.Do("click BtnShop");
				Assert.Equal("Purchase \"Ad-free\" ¥120", e.Find("PanelWin/BtnBuy/Text").GetComponent<UnityEngine.UI.Text>().text);
			}
			using var g = new GameRun();
			g.Do("click BtnShop");
			// Makes the store answer the next purchase as paid with the unlock value.
			GameObject.Find("Purchaser").GetComponent<Purchaser>().AnswerPaidForTest(Define.prefValueUnlockInt);
			g.Do("click BtnBuy");
			Assert.True(On(g, "TextSuccess"));
			Assert.True(On(g, "BtnOkForReboot"));
			Assert.False(On(g, "TextFailure") || On(g, "BtnOk"));
			// The success OK leads to the reboot prompt, and reboot requests a quit and closes the
			// confirm window.
			g.Do("click BtnOkForReboot");
			Assert.True(On(g, "TextReboot") && On(g, "BtnReboot"));
			Assert.False(On(g, "TextSuccess"));
			g.Do("click BtnReboot");
			Assert.True(Host.QuitRequested);
			Assert.False(On(g, "WinShopConfirm"));

			// After the restart the shop button is gone and the no-ads mark shows, and going to
			// Choice shows no new banner.
			Example.Game.Start(g.Data, "ja");
			Assert.False(On(g, "BtnShop"));
			Assert.True(On(g, "BtnNoAdsMark"));
			Assert.False(On(g, "BtnMonoMark"));
			int shown = Count(g.Printed, "ads: banner shown");
			g.Do("click BtnStart", "wait 1.5");
			Assert.Equal(AndroidInfo.Scene_02Choice, Host.ActiveScene);
			Assert.Equal(shown, Count(g.Printed, "ads: banner shown"));
		}
	}
}
