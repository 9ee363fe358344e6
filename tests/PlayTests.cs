/*
 * Drives the Play scene through a GameRun session the way a player reaches it: Work saves a work,
 * Go picks a world on the choice screen and presses BtnPlay, and then taps, drags and single frame
 * steps act on what the scene spawns. The results are read from the children of Objs, the sound,
 * analytics and ads lines the session prints, PlayerPrefs counters and the active scene. Screen
 * pixels are turned into world points with the main camera and compared against fixed screen
 * bounds. The last group checks when going back asks for an interstitial ad, how its call counter
 * resets and how a silent ad service times out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Valrelio.EduApp35;
using Xunit;

namespace Tests
{
	// Play scene, reached as a player does: saved works, choice scene, world, Play.
	public class PlayTests
	{
		const string PlayScene = AndroidInfo.Scene_04Play, ChoiceScene = AndroidInfo.Scene_02Choice;

		// a saved work, written by the game's own record writer (ticked for play)
		static AndroidInfo.workObjs Work(int world, int type) { return AndroidInfo.addNewWork(world, type, new Texture2D(8, 8)); }

		/// <summary>
		/// Opens the world from the choice scene and runs any extra steps there, such as unticking
		/// a work, before pressing BtnPlay. It then waits one second before the caller goes on.
		/// </summary>
		static void Go(GameRun g, int world, params string[] more)
		{
			g.ToWorld(world);
			g.Do(more);
			g.Do("click BtnPlay", "wait 1");
		}

		/// <summary>
		/// Spawned creatures and trains are children of this object; tests read child 0 as the
		/// first one made and the last child as the newest.
		/// </summary>
		static Transform Objs { get { return Host.Find("Objs").transform; } }
		/// <summary>
		/// Projects a screen pixel onto the z = 0 plane, so the result can be compared directly
		/// with transform positions and track points.
		/// </summary>
		static Vector3 World(float x, float y) { Vector3 v = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0f)); v.z = 0f; return v; }
		/// <summary>
		/// Uses the same form as the texture entry in Host.Tree output: the work's file name
		/// without folder or extension, so a work saved as dir/abc.png gives texture=abc.
		/// </summary>
		static string Tex(AndroidInfo.workObjs w) { return "texture=" + Path.GetFileNameWithoutExtension(w.fileName); }
		/// <summary>
		/// Tests a world point against the fixed bounds ±2.82 by ±5.01: (3, 0) is off screen, while
		/// (2, 4.9) is not.
		/// </summary>
		static bool OffScreen(Vector3 v) { return Mathf.Abs(v.x) > 2.82f || Mathf.Abs(v.y) > 5.01f; }
		// the last interstitial was asked for that long ago
		static void LastAd(int secondsAgo) { PlayerPrefs.SetString("prefKeyLastInterstitialDate", DateTime.UtcNow.AddSeconds(-secondsAgo).ToString(Define.dateFormat)); }

		// ---- start ----
		[Fact]
		public void Start_ShowsTheWorldWithItsMusicAndCountsTheGame()
		{
			using var g = new GameRun();
			Work(2, 1);
			Go(g, 2);
			Assert.Equal(PlayScene, Host.ActiveScene);
			Assert.Contains("image=bg/bg2", Host.Tree(g.Find("ImgBackground")));
			Assert.Contains("sound: bgm_play_train", g.Printed);
			Assert.Contains("analytics: game/game_world/2/1", g.Printed);
			// Starting the world counts exactly one game.
			Assert.Equal(1, PlayerPrefs.GetInt("prefKeyHowManyGames"));
		}

		[Fact]
		public void Start_UsesOnlyTickedWorks_WithNoneGoesBackToChoiceUncounted()
		{
			using var g = new GameRun();
			Work(1, 3);
			// Clicking the check of the only saved work unticks it, so Play has nothing to use.
			Go(g, 1, "click GridWorks/#0/ImgCheck");
			Assert.Equal(ChoiceScene, Host.ActiveScene);
			Assert.Equal(0, PlayerPrefs.GetInt("prefKeyHowManyGames"));
			// A second, ticked work of another type gives the world something to play while the
			// unticked type 3 work stays saved.
			Work(1, 1);
			g.Do("click BtnWorld1", "wait 0.5", "click BtnPlay", "wait 1");
			g.Do("press 200 500", "release 200 500", "press 800 500", "release 800 500", "press 200 1500", "release 200 1500", "press 800 1500", "release 800 1500");
			// Each of the four taps on empty space makes one creature, and every one must be a
			// play01 clone, so none came from the unticked work.
			Assert.Equal(4, Objs.childCount);
			foreach (Transform c in Objs)
			{
				Assert.Equal("play01(Clone)", c.name);
			}
		}

		[Fact]
		public void Start_TheFinishedWorkComesFirst_ThenRandomOnes()
		{
			using var g = new GameRun();
			Work(1, 1);
			AndroidInfo.workObjs done = Work(1, 3);
			Work(1, 2);
			// Marks the type 3 work as the one just finished; the first creature must wear its
			// texture, and starting play resets the mark to -1.
			AndroidInfo.setUnoForPlay(done.num);
			Go(g, 1);
			g.Do("press 540 960", "release 540 960");
			Assert.Contains(Tex(done), Host.Tree(Objs.GetChild(0).gameObject));
			Assert.Equal(-1, AndroidInfo.getUnoForPlay());
		}

		// ---- bugs ----
		[Fact]
		public void Bugs_TapOnEmptySpaceMakesACreatureThere_TapOnItReacts()
		{
			using var g = new GameRun();
			AndroidInfo.workObjs w = Work(1, 1);
			Go(g, 1);
			g.Do("press 300 1400", "release 300 1400");
			Transform bug = Objs.GetChild(0);
			// The creature appears at the tapped point, to two decimals in world units.
			Assert.Equal(World(300f, 1400f).x, bug.position.x, 2);
			Assert.Equal(World(300f, 1400f).y, bug.position.y, 2);
			Assert.Contains(Tex(w), Host.Tree(bug.gameObject));
			Assert.Contains("sound: voice_comeout_a", g.Printed);
			// A tap on the creature itself after 0.6 s must not add a second one; its clip leaves
			// ladybird_move and a voice_bug_ sound plays.
			g.Do("wait 0.6", "tap Objs/#0");
			Assert.Equal(1, Objs.childCount);
			Assert.NotEqual("ladybird_move", bug.GetComponent<Animation>().clip.name);
			Assert.Contains("sound: voice_bug_", g.Printed);
		}

		// the ladybird wanders off the screen long before its 25 s; the caterpillar stays and shrinks away after 30 s
		[Theory]
		[InlineData(1)]
		[InlineData(2)]
		public void Bugs_ACreatureLeavesTheScreenOrShrinksAwayAfterItsTime(int type)
		{
			using var g = new GameRun();
			Work(1, type);
			Go(g, 1);
			g.Do("press 540 960", "release 540 960");
			Transform bug = Objs.GetChild(0);
			// last and scale keep the values from the frame before the creature was destroyed,
			// because a destroyed Unity object compares equal to null and ends the loop.
			Vector3 last = bug.position, scale = Vector3.one;
			float t = 0f;
			// Steps one 1/60 s frame at a time for at most 40 s, so t ends at roughly the moment
			// the creature disappeared.
			for (; bug != null && t < 40f; t += 1f / 60f)
			{
				last = bug.position;
				scale = bug.localScale;
				Host.Step();
			}
			Assert.Equal(0, Objs.childCount);
			if (type == 1)
			{
				// Type 1 must be gone before 25 s while still at full scale and outside the screen
				// bounds, so it walked off rather than timing out.
				Assert.True(t < 25f && OffScreen(last) && scale == Vector3.one);
			}
			else
			{
				// Type 2 must end between 32.9 and 33.1 s with its scale nearly zero, so it shrank
				// away instead of leaving.
				Assert.InRange(t, 32.9f, 33.1f);
				Assert.True(scale.x < 0.02f);
				Assert.Contains("sound: voice_bug_imo_walk", g.Printed);
			}
		}

		// ---- trains ----
		[Fact]
		public void Train_ADrawnLineMakesATrainThatRunsAlongAndGoesAway()
		{
			using var g = new GameRun();
			Work(2, 1);
			Go(g, 2);
			// A press, two moves and a release draw a horizontal line across the screen.
			g.Do("press 300 960", "move 500 960", "move 800 960", "release 800 960");
			Transform train = Objs.GetChild(0);
			// The train keeps its track as child 0 and its cars after it, so childCount - 1 is the
			// car count, expected to be 2 to 4.
			Assert.Equal("LineSenro(Clone)", train.GetChild(0).name);
			Assert.InRange(train.childCount - 1, 2, 4);
			Assert.Contains("sound: voice_train_makeline", g.Printed);
			// Car 0 is named "0". Moving more than 2 world units right in 2 s shows it runs from
			// the line's start toward its end.
			float x = train.Find("0").position.x;
			g.Do("wait 2");
			Assert.True(train.Find("0").position.x > x + 2f);
			// 25 s later the train has gone and been destroyed.
			g.Do("wait 25");
			Assert.Equal(0, Objs.childCount);
		}

		// the express has an engine at both ends, also when it has only two cars; all cars on the front layer
		[Fact]
		public void Train_ExpressEndsWithAFlippedEngine_EvenWithTwoCars()
		{
			using var g = new GameRun();
			Work(2, 2);
			Go(g, 2);
			var sizes = new HashSet<int>();
			// Draws eight equal lines at y = 300, 500 … 1700. The car count can differ between
			// draws, and the set must include 2 so the shortest train is covered.
			for (int y = 300; y <= 1700; y += 200)
			{
				g.Do("press 300 " + y, "move 800 " + y, "release 800 " + y);
				Transform train = Objs.GetChild(Objs.childCount - 1);
				int cars = train.childCount - 1;
				sizes.Add(cars);
				// The last car is named cars - 1, so "1" for two cars. It must be mirrored with
				// scale x -1, have a 1.2 wide collider and sit on the Temae sorting layer.
				Transform tail = train.Find((cars - 1).ToString());
				Assert.Equal(-1f, tail.localScale.x);
				Assert.Equal(1.2f, tail.GetComponent<BoxCollider2D>().size.x);
				Assert.Equal(SortingLayer.NameToID("Temae"), tail.GetComponent<MeshRenderer>().sortingLayerID);
			}
			Assert.Contains(2, sizes);
		}

		[Fact]
		public void Train_TrackIsTheLineWithBothEndsOffScreen_AShortPressMakesNoTrain()
		{
			using var g = new GameRun();
			Work(2, 1);
			Go(g, 2);
			// A press and release at one point draws no line, so no train is made.
			g.Do("press 540 960", "release 540 960");
			Assert.Equal(0, Objs.childCount);
			// The V-shaped line gives three points. The track holds those three plus one extra
			// point at each end, 5 in all, and both extra points must be off screen.
			g.Do("press 300 700", "move 540 960", "move 800 700", "release 800 700");
			LineRenderer track = Objs.GetChild(0).GetChild(0).GetComponent<LineRenderer>();
			Assert.Equal(5, track.positionCount);
			Assert.Equal(World(300f, 700f), track.GetPosition(1));
			Assert.Equal(World(540f, 960f), track.GetPosition(2));
			Assert.Equal(World(800f, 700f), track.GetPosition(3));
			Assert.True(OffScreen(track.GetPosition(0)) && OffScreen(track.GetPosition(4)));
		}

		[Fact]
		public void Train_TapStopsAndRestartsIt_DragPullsItToTheFinger()
		{
			using var g = new GameRun();
			Work(2, 1);
			Go(g, 2);
			g.Do("press 300 960", "move 800 960", "release 800 960", "wait 8");
			Transform engine = Objs.GetChild(0).Find("0");
			// The first tap stops the train, and after 2 s to settle, another second must not move
			// car 0.
			g.Do("tap Objs/#0/0", "wait 2");
			Assert.Contains("sound: voice_train_t1_stop", g.Printed);
			float x = engine.position.x;
			g.Do("wait 1");
			Assert.Equal(x, engine.position.x, 3);
			// The second tap restarts it, moving it more than 0.1 units in one second.
			g.Do("tap Objs/#0/0", "wait 1");
			Assert.Contains("sound: voice_train_t1_restart", g.Printed);
			Assert.True(engine.position.x > x + 0.1f);
			// The drag starts at the engine's screen point, truncated to whole pixels. After
			// moving 200 pixels right and waiting half a second, the engine must sit under the
			// finger to one decimal.
			Vector2 s = Camera.main.WorldToScreenPoint(engine.position);
			int sx = (int)s.x, sy = (int)s.y;
			g.Do("press " + sx + " " + sy, "move " + (sx + 100) + " " + sy, "move " + (sx + 200) + " " + sy, "wait 0.5");
			Assert.Equal(World(sx + 200, sy).x, engine.position.x, 1);
			Assert.Contains("sound: voice_train_t1_drag", g.Printed);
		}

		// ---- sea ----
		// one kind of sea creature; returns one fully on the screen
		static Transform Sea(GameRun g, int type)
		{
			// Saves one work of the given type, opens the sea world, then steps up to 600 frames
			// until a creature is within 1.8 by 3.5 of the centre and at full scale. That lets
			// taps land on it and lets scale checks start from 1.
			Work(3, type);
			Go(g, 3);
			for (int i = 0; i < 600; i++, Host.Step())
			{
				foreach (Transform c in Objs)
				{
					if (Mathf.Abs(c.position.x) < 1.8f && Mathf.Abs(c.position.y) < 3.5f && c.localScale == Vector3.one)
					{
						return c;
					}
				}
			}
			throw new Exception("no creature came");
		}

		// a finger on the creature where no other one covers it (the topmost collider takes a tap)
		static void TapOn(Transform c)
		{
			// Tries a grid of offsets up to 0.4 either way around the centre. A zero-length 2D
			// raycast reports the collider at that point, and the first point where it is this
			// creature gets a press and a release, one frame each.
			for (float dx = -0.4f; dx <= 0.4f; dx += 0.2f)
			{
				for (float dy = -0.4f; dy <= 0.4f; dy += 0.2f)
				{
					Vector3 p = c.position + new Vector3(dx, dy, 0f);
					Collider2D hit = Physics2D.Raycast(p, Vector2.zero).collider;
					if (hit != null && hit.transform == c)
					{
						Vector2 s = Camera.main.WorldToScreenPoint(p);
						Host.Press(s);
						Host.Step();
						Host.Release(s);
						Host.Step();
						return;
					}
				}
			}
			throw new Exception("creature covered");
		}

		[Fact]
		public void Sea_CreaturesComeBySelfWearingTheWorkAndSwim()
		{
			using var g = new GameRun();
			AndroidInfo.workObjs w = Work(3, 4);
			Go(g, 3);
			// Sea creatures come without any tap, and after 1 s the first one wears the work's
			// texture.
			g.Do("wait 1");
			Transform turtle = Objs.GetChild(0);
			Assert.Contains(Tex(w), Host.Tree(turtle.gameObject));
			// It must move right by more than 0.3 units in one second.
			float x = turtle.position.x;
			g.Do("wait 1");
			Assert.True(turtle.position.x > x + 0.3f);
		}

		[Fact]
		public void Sea_AtMost16AtOnce_TheyBounceOffTopAndBottom()
		{
			using var g = new GameRun();
			Work(3, 4);
			Go(g, 3);
			// top is the highest centre y allowed, 5 - 0.7 = 4.3, and bottom is -4.3.
			float top = 5f - 0.7f, bottom = -top;
			int most = 0, atEdge = 0, stuck = 0;
			var run = new Dictionary<Transform, int>();
			// Runs 40 s of frames; most keeps the peak child count, and run counts consecutive
			// frames each creature spends at an edge.
			for (int i = 0; i < 60 * 40; i++, Host.Step())
			{
				most = Math.Max(most, Objs.childCount);
				foreach (Transform c in Objs)
				{
					float y = c.position.y;
					Assert.InRange(y, bottom - 1e-3f, top + 1e-3f);
					// A creature is at the edge when |y| is within 1e-4 of 4.3. Touching it at
					// least once but never for more than 2 frames in a row means it bounces rather
					// than sticking.
					bool edge = Mathf.Abs(Mathf.Abs(y) - top) < 1e-4f;
					run.TryGetValue(c, out int n);
					run[c] = edge ? n + 1 : 0;
					atEdge += edge ? 1 : 0;
					stuck = Math.Max(stuck, run[c]);
				}
			}
			// The count must reach 16 within the 40 s, and never exceed it.
			Assert.Equal(16, most);
			Assert.True(atEdge > 0 && stuck <= 2, "edge frames " + atEdge + ", longest stay " + stuck);
		}

		// octopus: taller and thinner in turn; seaweed: only wider and thinner; both back to size after
		[Theory]
		[InlineData(1, 1.3f, 0.6f)]
		[InlineData(6, 1.6f, 1f)]
		public void Sea_OctopusAndSeaweedWobbleThenComeBack(int type, float widest, float lowest)
		{
			using var g = new GameRun();
			Transform c = Sea(g, type);
			TapOn(c);
			// maxX starts at 0 and minY at 9, so the first frame replaces both. Over 100 frames
			// the octopus must reach x 1.3 and y 0.6, and the seaweed x 1.6 with y never below 1.
			float maxX = 0f, minY = 9f;
			for (int i = 0; i < 100; i++, Host.Step())
			{
				maxX = Mathf.Max(maxX, c.localScale.x);
				minY = Mathf.Min(minY, c.localScale.y);
			}
			Assert.Equal(widest, maxX, 1);
			Assert.Equal(lowest, minY, 1);
			// 1.5 s later the scale is exactly one again.
			g.Do("wait 1.5");
			Assert.Equal(Vector3.one, c.localScale);
		}

		[Fact]
		public void Sea_JellyfishSplitsIntoACopyWhereItIs()
		{
			using var g = new GameRun();
			Transform c = Sea(g, 2);
			int n = Objs.childCount;
			TapOn(c);
			// One more frame lets the copy be added before the count is read.
			Host.Step();
			Assert.True(Objs.childCount > n);
			Transform copy = Objs.GetChild(Objs.childCount - 1);
			Assert.Equal("play02(Clone)", copy.name);
			Assert.True(Vector3.Distance(copy.position, c.position) < 0.1f);
			Assert.Contains("sound: voice_sea_kurage", g.Printed);
			// each tap leaves it and its copy 0.15 smaller (the newest copy is on top); from 0.5 down no more copies
			for (float size = 0.85f; size > 0.3f; size -= 0.15f, copy = Objs.GetChild(Objs.childCount - 1))
			{
				// The sizes checked are 0.85, 0.70, 0.55 and 0.40. After each check the newest
				// copy becomes the creature tapped next.
				g.Do("wait 1");
				Assert.Equal(size, c.localScale.x, 3);
				Assert.Equal(size, copy.localScale.x, 3);
				c = copy;
				n = Objs.childCount;
				TapOn(c);
				Host.Step();
			}
			// The final tap, on a 0.40 copy, must add nothing.
			Assert.Equal(n, Objs.childCount);
		}

		[Fact]
		public void Sea_StarfishSpinsOnATap_AndStopsOnTheNext()
		{
			using var g = new GameRun();
			Transform c = Sea(g, 3);
			TapOn(c);
			g.Do("wait 0.6");
			// 0.6 s after the first tap its z angle is between 150 and 210 degrees, roughly half a
			// turn.
			Assert.InRange(c.eulerAngles.z, 150f, 210f);
			TapOn(c);
			float z = c.eulerAngles.z;
			g.Do("wait 0.5");
			// After the second tap the angle must hold to one decimal over 0.5 s.
			Assert.Equal(z, c.eulerAngles.z, 1);
		}

		[Fact]
		public void Sea_TurtleHidesTakesTapsThenComesOut()
		{
			using var g = new GameRun();
			Transform c = Sea(g, 4);
			Vector3 at = c.position;
			Animation anm = c.GetComponent<Animation>();
			TapOn(c);
			Assert.Equal("Anm01", anm.clip.name);
			// Keeps tapping every 0.8 s, at most six times, while Anm01 plays, until the clip
			// becomes Anm02. The turtle must stay within 0.05 of where it was tapped.
			for (int i = 0; i < 6 && anm.clip.name != "Anm02"; i++)
			{
				g.Do("wait 0.8");
				if (anm.clip.name != "Anm02")
				{
					TapOn(c);
				}
			}
			Assert.Equal("Anm02", anm.clip.name);
			Assert.True(Vector3.Distance(at, c.position) < 0.05f);
			Assert.Contains("sound: voice_sea_kame_swing", g.Printed);
			g.Do("wait 0.6");
			// After another 0.6 s it swims again.
			Assert.Equal("turtle_swim", anm.clip.name);
		}

		[Fact]
		public void Sea_DolphinCirclesAndComesBackToWhereItWas()
		{
			using var g = new GameRun();
			Transform c = Sea(g, 5);
			TapOn(c);
			Vector3 at = c.position;
			float far = 0f;
			// Over 118 frames it must get more than 3 units from where it was tapped. After 0.1 s
			// more, it must be within 0.3 of that point, measured in x and y only.
			for (int i = 0; i < 118; i++, Host.Step())
			{
				far = Mathf.Max(far, Vector3.Distance(at, c.position));
			}
			Assert.True(far > 3f);
			Host.Run(0.1f);
			Assert.True(Vector2.Distance(at, c.position) < 0.3f);
			Assert.Contains("sound: voice_sea_iruka", g.Printed);
		}

		// ---- back and the interstitial ad ----
		[Fact]
		public void Back_AfterMoreThanThreeGamesAsksForAnAd_ItFails_BackToChoice()
		{
			using var g = new GameRun();
			// With 3 games saved, starting play makes 4, so going back asks for an interstitial.
			// The load fails, yet the scene still returns to Choice and the time of the ask is
			// saved.
			PlayerPrefs.SetInt("prefKeyHowManyGames", 3);
			Work(1, 1);
			Go(g, 1);
			g.Do("click BtnBack", "wait 1");
			Assert.Contains("analytics: ad/admob_inter/admob_inter/1", g.Printed);
			Assert.Contains("ads: interstitial failed to load", g.Printed);
			Assert.Equal(ChoiceScene, Host.ActiveScene);
			Assert.NotEqual("", PlayerPrefs.GetString("prefKeyLastInterstitialDate", ""));
		}

		[Theory]
		[InlineData(9, true, null)]
		[InlineData(2, false, null)]
		[InlineData(9, false, 30)]
		public void Back_NoAd_WhenUnlockedOrFewGamesOrAnAdCameLessThan75sAgo(int games, bool unlocked, int? lastAd)
		{
			// The rows cover a bought no-ads pack with 9 games, only 2 games, and 9 games with an
			// ad asked for 30 s ago. Escape is used here as the way back.
			using var g = new GameRun();
			if (unlocked)
			{
				g.BuyNoAdsPack();
			}
			PlayerPrefs.SetInt("prefKeyHowManyGames", games);
			if (lastAd != null)
			{
				LastAd(lastAd.Value);
			}
			Work(1, 1);
			Go(g, 1);
			g.Do("key Escape", "wait 1");
			Assert.DoesNotContain("admob_inter", g.Printed);
			Assert.Equal(ChoiceScene, Host.ActiveScene);
		}

		[Theory]
		[InlineData(7200, 1)]
		[InlineData(600, 6)]
		public void Back_AdCounterStartsAgainAfterAnHour(int lastAd, int count)
		{
			using var g = new GameRun();
			PlayerPrefs.SetInt("prefKeyHowManyGames", 9);
			LastAd(lastAd);
			// The counter starts at 5. An ask 7200 s ago, over an hour, restarts it so this ask
			// makes 1, while one 600 s ago adds to it, giving 6.
			Define.howManyCallAdmobInterstitial = 5;
			Work(1, 1);
			Go(g, 1);
			g.Do("click BtnBack", "wait 1");
			Assert.Equal(count, Define.howManyCallAdmobInterstitial);
			Assert.Contains("ads: interstitial failed to load", g.Printed);
		}

		// the ad service never answers: the screen is left after 8 s, unless the ad opened (then its close leaves)
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void Back_AdThatNeverAnswersTimesOutAfter8s_UnlessItOpened(bool opened)
		{
			using var g = new GameRun();
			PlayerPrefs.SetInt("prefKeyHowManyGames", 9);
			Work(1, 1);
			Go(g, 1);
			// With the ads manager inactive, nothing answers the interstitial request.
			g.Find("GoogleMobileAdsManager").SetActive(false);
			g.Do("click BtnBack");
			if (opened)
			{
				g.Do("send Controller AdmobInterstitialOpened");
			}
			// At 7.3 s the scene is still Play. By 8.8 s it has left, unless the opened message
			// arrived, in which case only the closed message leaves.
			g.Do("wait 7.3");
			Assert.Equal(PlayScene, Host.ActiveScene);
			g.Do("wait 1.5");
			Assert.Equal(opened ? PlayScene : ChoiceScene, Host.ActiveScene);
			if (opened)
			{
				g.Do("send Controller AdmobInterstitialClosed", "wait 1");
				Assert.Equal(ChoiceScene, Host.ActiveScene);
			}
		}
	}
}
