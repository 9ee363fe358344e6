/*
 * Registers, under resource-style paths, builders for each prefab the game loads by name: the
 * sound object, tap effect, manager objects, character material, train line renderers, and for
 * each world one play prefab and one completion prefab per picture type. Register must run before
 * a scene asks for any of these paths. Bug, Train and Sea build the play prefabs by world. Each
 * builds a shape with child objects and fills its behaviour's settings, switching on type for the
 * differences.
 */
using UnityEngine;
using Valrelio.EduApp35;
using BV = soundVoice.BUG_VOICES;
using SV = soundVoice.SEA_VOICES;
using TV = soundVoice.TRAIN_VOICES;

namespace Example
{
	// Keeps the access logger's object through scene loads (the logger itself sends nothing here).
	public class KeepOnLoad : MonoBehaviour
	{
		void Awake()
		{
			// The object survives scene loads.
			DontDestroyOnLoad(gameObject);
		}
	}

	// Everything the code loads from Resources: sound object, tap effect, managers, materials, line renderers,
	// play prefabs (one per picture type per world) and completion prefabs.
	public static class Prefabs
	{
		public static void Register()
		{
			Host.MakePrefab("SoundObj", SoundObj);
			Host.MakePrefab("TapEffect", () =>
			{
				GameObject go = new GameObject("TapEffect");
				// The tap effect's particleDestroy gets tm 0.5.
				go.AddComponent<particleDestroy>().tm = 0.5f;
				GameObject star = Ui.Obj("Star", go.transform);
				star.AddComponent<SpriteRenderer>().sprite = Ui.Spr("tap_star");
				monoRoll roll = go.AddComponent<monoRoll>();
				roll.rollTargets = new Transform[] { star.transform };
				// One full turn of the star per second.
				roll.HowManySecRotate360 = 1f;
				return go;
			});
			// Each manager prefab is an object named after its path, holding one component; the
			// logger's entry holds KeepOnLoad.
			Host.MakePrefab("ValrelioAccessLogger", () => Manager<KeepOnLoad>("ValrelioAccessLogger"));
			Host.MakePrefab("GoogleMobileAdsManager", () => Manager<GoogleMobileAdsManager>("GoogleMobileAdsManager"));
			Host.MakePrefab("GAv4", () => Manager<GoogleAnalyticsV4>("GAv4"));
			Host.MakePrefab("PleaseListener", () => Manager<PleaseListener>("PleaseListener"));
			Host.MakePrefab("Purchaser", () => Manager<Purchaser>("Purchaser"));

			// The material is registered directly, not built by a lambda.
			Host.RegisterResource("matCharBase", Ui.Mat("matCharBase"));
			Host.MakePrefab("s04_02Train/LineRend", () => Line("LineRend"));
			Host.MakePrefab("s04_02Train/LineSenro", () => Line("LineSenro"));

			// one play prefab and one completion prefab for each picture type of each world
			string[] playFolders = { "s04_01Bugs", "s04_02Train", "s04_03Sea" };
			// play[world - 1] picks Bug for world 1, Train for 2 and Sea for 3, matching
			// playFolders.
			System.Func<int, GameObject>[] play = { Bug, Train, Sea };
			for (int w = 1; w <= 3; w++)
			{
				foreach (AndroidInfo.pictureInfo p in AndroidInfo.getPictureInfo(w))
				{
					// world and type are copied into locals so each lambda captures its own
					// values. The for variable w is shared, and would read 4 once the loop ends.
					int world = w;
					int type = p.no;
					// Names look like s04_03Sea/play02 and s03_Complete/comp3_02; "00" pads the
					// type to two digits.
					Host.MakePrefab(playFolders[world - 1] + "/play" + type.ToString("00"), () => play[world - 1](type));
					Host.MakePrefab("s03_Complete/comp" + world + "_" + type.ToString("00"), () => Complete(world, type));
				}
			}
		}

		static GameObject SoundObj()
		{
			GameObject go = new GameObject("SoundObj");
			go.AddComponent<AudioSource>();
			mainSound s = go.AddComponent<mainSound>();
			s.as1 = Ui.Obj("SE1", go.transform).AddComponent<AudioSource>();
			s.as2 = Ui.Obj("SE2", go.transform).AddComponent<AudioSource>();
			// Effect order: button, fanfare, pen select.
			s.SEs = new AudioClip[] { Ui.Clip("se_button", 0.2f), Ui.Clip("se_fanfare", 2f), Ui.Clip("se_pen_select", 0.3f) };
			mainBgm b = go.AddComponent<mainBgm>();
			// Music order: title, choice, paint, then play for bugs, train and sea.
			b.bgms = new AudioClip[] {
				Ui.Clip("bgm_title", 60f), Ui.Clip("bgm_choice", 60f), Ui.Clip("bgm_paint", 60f),
				Ui.Clip("bgm_play_bugs", 60f), Ui.Clip("bgm_play_train", 60f), Ui.Clip("bgm_play_sea", 60f)
			};
			return go;
		}

		static GameObject Manager<T>(string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.AddComponent<T>();
			return go;
		}

		static GameObject Line(string name)
		{
			GameObject go = new GameObject(name);
			LineRenderer l = go.AddComponent<LineRenderer>();
			l.material = Ui.Mat("mat_" + name.ToLower());
			return go;
		}

		// a creature's shape: body with the work's picture (SkinnedMeshRenderer), optional eyes, a collider for taps
		static GameObject Creature(string name, float radius, bool eyes, out Animation anm, out Renderer eye)
		{
			// The collider radius equals the half size passed in: 0.6 for bugs, 0.7 for sea. eye
			// stays null without eyes, and that null is stored as mrEye.
			GameObject go = new GameObject(name);
			anm = go.AddComponent<Animation>();
			go.AddComponent<CircleCollider2D>().radius = radius;
			GameObject body = Ui.Obj("Body", go.transform);
			body.AddComponent<SkinnedMeshRenderer>().material = Ui.Mat("mat_" + name + "_body");
			eye = null;
			if (eyes)
			{
				// The eye is raised to 0.4 of the radius, 0.24 for a bug.
				GameObject e = Ui.Obj("Eye", go.transform, 0f, radius * 0.4f, -0.1f);
				MeshRenderer mr = e.AddComponent<MeshRenderer>();
				mr.material = Ui.Mat("mat_" + name + "_eye");
				eye = mr;
			}
			return go;
		}

		static AnimationClip Clip(Animation anm, string name, float length)
		{
			// The clip is added to the Animation under its own name and also returned, so callers
			// can store it in a setting.
			AnimationClip c = Ui.Anim(name, length);
			anm.AddClip(c, name);
			return c;
		}

		static Texture[] Eyes(params string[] names)
		{
			Texture[] t = new Texture[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				// "batu" gives eye_batu.
				t[i] = Ui.Tex("eye_" + names[i]);
			}
			return t;
		}

		static AnimationCurve Wave()
		{
			// One cycle: from 0 up to 1 at a quarter, down to -1 at three quarters, back to 0 at
			// the end.
			return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f), new Keyframe(0.75f, -1f), new Keyframe(1f, 0f));
		}

		// ---- bugs: 1 ladybird (tap: run off, or a face with eyes), 2 caterpillar (serial taps), 3 dragonfly (floats, side step) ----
		static GameObject Bug(int type)
		{
			string[] names = { "ladybird", "caterpillar", "dragonfly" };
			// type is 1-based and indexes names, so any type above 3 throws here.
			string n = names[type - 1];
			Animation anm;
			Renderer eye;
			// Only the ladybird (type 1) gets eyes.
			GameObject go = Creature("play" + type.ToString("00"), 0.6f, type == 1, out anm, out eye);
			obj1_bug b = go.AddComponent<obj1_bug>();
			b.bodyHalfSize = 0.6f;
			b.moveAnimation = Clip(anm, n + "_move", 1f);
			b.moveCurve = Ui.Flat(1f);
			b.moveCycleTime = 1f;
			b.rotateDegF = 10f;
			b.rotateDegT = 40f;
			b.rotateIntervalTime = 2f;
			b.comeoutNo = soundVoice.COMEOUT.TYPE_A;
			b.endVoiceNo = BV.NOTHING;
			b.mrEye = eye;
			// p starts with all voices NOTHING; each case sets what it needs.
			obj1_bug.touchPattern p = new obj1_bug.touchPattern();
			p.animeSpeed = 1f;
			p.voiceNo = BV.NOTHING;
			p.serial_voiceNo = BV.NOTHING;
			p.serialEnd_voiceNo = BV.NOTHING;
			switch (type)
			{
				case 1:
					b.firstAnimation = Clip(anm, n + "_in", 0.5f);
					b.firstAnimationSpeed = 1f;
					b.moveSpeed = 0.8f;
					b.isRotation = true;
					b.endTime = 25f;
					p.Animation = Clip(anm, n + "_run", 0.5f);
					p.moveSpeedTouch = 2.5f;
					p.touchTurnF = 90f;
					p.touchTurnT = 180f;
					p.animeTimeF = 0.6f;
					p.animeTimeT = 1f;
					p.voiceNo = BV.TENTO;
					obj1_bug.touchPattern f = new obj1_bug.touchPattern();
					f.Animation = Clip(anm, n + "_face", 0.8f);
					f.animeSpeed = 1f;
					f.moveSpeedTouch = 0f;
					f.isIgnoreMoveCycle = true;
					f.isIgnoreTouch = true;
					f.animeTimeF = 1f;
					f.animeTimeT = 1.5f;
					f.txEyes = Eyes("batu", "niko", "bikku");
					f.voiceNo = BV.FACE_BA_NI_BI;
					f.serial_voiceNo = BV.NOTHING;
					f.serialEnd_voiceNo = BV.NOTHING;
					// The run pattern comes first, the face pattern second.
					b.touchAnimes = new obj1_bug.touchPattern[] { p, f };
					break;
				case 2:
					b.firstAnimation = Clip(anm, n + "_in", 0.6f);
					b.firstAnimationSpeed = 1f;
					b.moveSpeed = 0.4f;
					b.isRotationLittle = true;
					// This replaces the flat curve: 0.2 at both ends, rising to 1 halfway.
					b.moveCurve = new AnimationCurve(new Keyframe(0f, 0.2f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0.2f));
					b.endTime = 30f;
					b.endVoiceNo = BV.IMO_WALK;
					p.Animation = Clip(anm, n + "_roll", 0.5f);
					p.moveSpeedTouch = 0f;
					p.isIgnoreTouch = true;
					p.animeTimeF = 0.5f;
					p.animeTimeT = 0.5f;
					p.voiceNo = BV.IMO_ROLL;
					p.isSerialAnime = true;
					p.serial_In_Animation = Clip(anm, n + "_serial_in", 0.4f);
					p.serial_End_Animation = Clip(anm, n + "_serial_end", 0.5f);
					// Serial settings: a count of 3 touches and an end time of 3 s.
					p.serial_TouchCount = 3;
					p.serial_EndTime = 3f;
					p.serial_voiceNo = BV.IMO_SWING;
					p.serialEnd_voiceNo = BV.IMO_WALK;
					b.touchAnimes = new obj1_bug.touchPattern[] { p };
					break;
				default:
					// The dragonfly sets no firstAnimation.
					b.moveSpeed = 1.5f;
					b.isRotation = true;
					b.isFloatMove = true;
					b.floatTime = 2f;
					b.floatLengthY = 0.3f;
					b.floatCurve = Wave();
					b.comeoutNo = soundVoice.COMEOUT.TYPE_B;
					p.Animation = Clip(anm, n + "_dash", 0.6f);
					p.moveSpeedTouch = 1f;
					p.isIgnoreMoveCycle = true;
					p.isIgnoreRotateDeg = true;
					p.animeTimeF = 0.8f;
					p.animeTimeT = 1f;
					p.moveFromVec = 90f;
					p.moveFromVecLength = 3f;
					p.moveFromVecCurve = Ui.Line(1f, 0f);
					p.voiceNo = BV.TONBO_CHG;
					b.touchAnimes = new obj1_bug.touchPattern[] { p };
					break;
			}
			return go;
		}

		// ---- trains: 1 steam train, 2 express with an engine at both ends ----
		static GameObject Train(int type)
		{
			// The train root holds a main car at x 0.6 and a sub car at x 0.5, each with its own
			// material and box collider.
			GameObject go = new GameObject("play" + type.ToString("00"));
			GameObject main = Ui.Obj("TrainMain", go.transform, 0.6f, 0f);
			main.AddComponent<MeshRenderer>().material = Ui.Mat("mat_train" + type + "_main");
			main.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.7f);
			GameObject sub = Ui.Obj("TrainSub", go.transform, 0.5f, 0f);
			sub.AddComponent<MeshRenderer>().material = Ui.Mat("mat_train" + type + "_sub");
			sub.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.6f);
			obj2_train t = go.AddComponent<obj2_train>();
			t.goTrainMain = main;
			t.goTrainSub = sub;
			t.minTrainNum = 2;
			t.maxTrainNum = 4;
			// 1.2 for the steam train, 2 for the express.
			t.trainMoveLengthPerSec = type == 1 ? 1.2f : 2f;
			t.trainRollingDegPerSec = 180f;
			t.trainDistance = 0.1f;
			// Only the express sets this, for its engine at both ends.
			t.isUseOfMainAtTheLast = type == 2;
			// Any type other than 1 gets the T2 voices.
			t.StopVoiceNo = type == 1 ? TV.T1_STOP : TV.T2_STOP;
			t.RestartVoiceNo = type == 1 ? TV.T1_RESTART : TV.T2_RESTART;
			t.DragVoiceNo = type == 1 ? TV.T1_DRAG : TV.T2_DRAG;
			t.BackVoiceNo = type == 1 ? TV.T1_BACK : TV.T2_BACK;
			t.BackVoiceNo2 = type == 1 ? TV.T1_BACK2 : TV.T2_BACK2;
			t.DragSoundVoiceNo = type == 1 ? soundVoice.LOOP_SOUND.T1_DRAGSOUND : soundVoice.LOOP_SOUND.T2_DRAGSOUND;
			return go;
		}

		// ---- sea: 1 octopus (10), 2 jellyfish (20), 3 starfish (30), 4 turtle (40), 5 dolphin (50), 6 seaweed (60) ----
		static GameObject Sea(int type)
		{
			string[] names = { "octopus", "jellyfish", "starfish", "turtle", "dolphin", "seaweed" };
			// names, logics and voices line up at index type - 1.
			int[] logics = { 10, 20, 30, 40, 50, 60 };
			SV[] voices = { SV.TAKO, SV.KURAGE, SV.HITODE, SV.KAME, SV.IRUKA, SV.KAISOU };
			string n = names[type - 1];
			Animation anm;
			Renderer eye;
			// Only the octopus (1) and dolphin (5) get eyes.
			GameObject go = Creature("play" + type.ToString("00"), 0.7f, type == 1 || type == 5, out anm, out eye);
			obj3_sea s = go.AddComponent<obj3_sea>();
			s.bodyHalfSize = 0.7f;
			s.moveAnimation = Clip(anm, n + "_swim", 1f);
			// Even types get R and odd types L; starfish and seaweed are changed to N further
			// down.
			s.moveVector = (type % 2 == 0) ? obj3_sea.MoveVector.R : obj3_sea.MoveVector.L;
			s.UpDownDegMin = 0f;
			s.UpDownDegMax = 15f;
			s.moveSpeed = 1f;
			s.placeYMin = 0.15f;
			s.placeYMax = 0.85f;
			s.firstScale = new Vector3(0.3f, 0.3f, 1f);
			s.firstScaleTime = 0.5f;
			s.moveCurve = Ui.Flat(1f);
			s.moveCycleTime = 1f;
			s.floatCurve = Wave();
			s.mrEye = eye;
			s.spLogicVoiceNo = SV.NOTHING;

			obj3_sea.touchPatternSea sp = new obj3_sea.touchPatternSea();
			sp.OrginalLogic = logics[type - 1];
			sp.animeSpeed = 1f;
			sp.moveSpeedTouch = 1f;
			sp.animeTimeF = 1f;
			sp.animeTimeT = 1.5f;
			sp.voiceNo = voices[type - 1];
			// pats starts as sp alone. Cases 1 and 5 replace it with sp plus a second pattern, and
			// it is stored only after the switch.
			obj3_sea.touchPatternSea[] pats = { sp };
			switch (type)
			{
				case 1:
					obj3_sea.touchPatternSea face = new obj3_sea.touchPatternSea();
					face.Animation = Clip(anm, n + "_face", 0.8f);
					face.animeSpeed = 1f;
					face.moveSpeedTouch = 0.2f;
					face.isIgnoreMoveCycle = true;
					face.animeTimeF = 1f;
					face.animeTimeT = 1.5f;
					face.txEyes = Eyes("batu", "niko");
					face.voiceNo = SV.FACE_BA_NI;
					pats = new obj3_sea.touchPatternSea[] { sp, face };
					break;
				case 2:
					s.isFloatMove = true;
					s.floatTime = 2f;
					s.floatLengthY = 0.4f;
					s.moveSpeed = 0.6f;
					break;
				case 3:
					s.moveVector = obj3_sea.MoveVector.N;
					s.moveSpeed = 0.2f;
					s.endTime = 12f;
					// The starfish overrides sp's times to 3 to 4 s and its touch speed to 0.2.
					sp.animeTimeF = 3f;
					sp.animeTimeT = 4f;
					sp.moveSpeedTouch = 0.2f;
					break;
				case 4:
					// These turtle clips go only into the Animation, not into any setting.
					Clip(anm, "Anm01", 0.5f);
					Clip(anm, "Anm02", 0.5f);
					s.moveSpeed = 0.5f;
					s.spLogicVoiceNo = SV.KAME_SWING;
					sp.isIgnoreTouch = true;
					break;
				case 5:
					s.moveSpeed = 1.6f;
					s.isFloatMove = true;
					s.isRotationFloat = true;
					s.rotationFloatDeg = 10f;
					s.floatTime = 1.5f;
					s.floatLengthY = 0.3f;
					s.bodyOrientationDeg = 90f;
					obj3_sea.touchPatternSea jump = new obj3_sea.touchPatternSea();
					jump.Animation = Clip(anm, n + "_jump", 0.8f);
					jump.animeSpeed = 1f;
					jump.moveSpeedTouch = 2.5f;
					jump.isTouchChangeVec = true;
					jump.animeTimeF = 0.8f;
					jump.animeTimeT = 1.2f;
					jump.txEyes = Eyes("niko");
					jump.voiceNo = SV.FACE_NI;
					pats = new obj3_sea.touchPatternSea[] { sp, jump };
					break;
				default:
					// This branch is the seaweed (6): no motion, kept low between 0.1 and 0.2.
					s.moveVector = obj3_sea.MoveVector.N;
					s.moveSpeed = 0f;
					s.endTime = 12f;
					s.placeYMin = 0.1f;
					s.placeYMax = 0.2f;
					break;
			}
			s.touchAnimes = pats;
			return go;
		}

		// ---- completion: the finished picture sways, jumps and leaves (about 3.5 s with the 1.5 s start wait) ----
		static GameObject Complete(int world, int type)
		{
			GameObject go = new GameObject("comp" + world + "_" + type.ToString("00"));
			Animation anm = go.AddComponent<Animation>();
			GameObject pic = Ui.Obj("Picture", go.transform);
			pic.AddComponent<MeshRenderer>().material = Ui.Mat("mat_comp" + world + "_" + type.ToString("00"));
			compPaintAnime c = go.AddComponent<compPaintAnime>();
			c.basePosV3 = Vector3.zero;
			// 1440 matches the canvas quad scale in Paint, twice the 720 draw area.
			c.baseScaleV3 = new Vector3(1440f, 1440f, 1f);
			c.animeTargets = new GameObject[] { pic };
			c.animeSwayTime = 0.6f;
			c.swayDeg = 10f;
			c.animeAfterSwayWaitTime = 0.2f;
			c.totalTime = 1.2f;
			c.playAnimes = new AnimationClip[] { Clip(anm, "comp_jump", 0.4f), Clip(anm, "comp_leave", 0.6f) };
			Vector3[] moves = { new Vector3(0f, 1f, 0f), new Vector3(1.5f, 0f, 0f), new Vector3(-1.5f, -0.3f, 0f) };
			// Scaled by 1440: world 1 moves up 1440, world 2 right 2160 (1.5·1440), world 3 to
			// (-2160, -432).
			c.moveAddPos = new Vector3[] { moves[world - 1] * 1440f };
			// A slow start: 10% of the way at 40% of the time, the rest after that.
			c.moveCurve = new AnimationCurve[] { new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.4f, 0.1f), new Keyframe(1f, 1f)) };
			return go;
		}
	}
}
