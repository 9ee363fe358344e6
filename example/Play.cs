/*
 * Builds the play scene: camera, canvas, fade manager, controller, an Objs parent for creatures
 * and a voice player whose clip arrays follow the voice enums. It then passes these to
 * s04_controller. The transparent PanelInput covers the canvas and forwards input to the
 * controller through inputter, and the back button sits in PanelBody.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	// Play scene: background, a full-screen input panel forwarding to the controller, the back button,
	// the parent of the creatures and the voice player.
	public static class Play
	{
		public static void Build()
		{
			Camera cam = Ui.MakeCamera("MainCamera", 5f);
			Canvas cnv = Ui.MakeCanvas("Canvas");
			new GameObject("FadeManager").AddComponent<FadeManager>();
			GameObject c = new GameObject("Controller");
			s04_controller ctrl = c.AddComponent<s04_controller>();
			Transform objs = Ui.Obj("Objs", null).transform;

			GameObject sv = new GameObject("SoundVoice");
			sv.AddComponent<AudioSource>();
			soundVoice voice = sv.AddComponent<soundVoice>();
			// A second AudioSource, on a VoiceLoop child, becomes asLoop.
			voice.asLoop = Ui.Obj("VoiceLoop", sv.transform).AddComponent<AudioSource>();
			voice.voicesBugs = Clips<soundVoice.BUG_VOICES>("voice_bug_");
			voice.voicesTrains = Clips<soundVoice.TRAIN_VOICES>("voice_train_");
			voice.voicesSeas = Clips<soundVoice.SEA_VOICES>("voice_sea_");
			voice.comeouts = new AudioClip[] { Ui.Clip("voice_comeout_a"), Ui.Clip("voice_comeout_b") };
			voice.loops = Clips<soundVoice.LOOP_SOUND>("loop_");

			Transform ct = cnv.transform;
			Image bg = Ui.Img("ImgBackground", ct, 0f, 0f, Ui.CanvasWidth, Ui.CanvasHeight(), "bg_play", false);
			// Alpha 0 keeps the panel invisible. It is created after the background so it lies
			// above it and receives touches.
			Image input = Ui.Img("PanelInput", ct, 0f, 0f, Ui.CanvasWidth, Ui.CanvasHeight(), new Color(1f, 1f, 1f, 0f));
			inputter inp = input.gameObject.AddComponent<inputter>();
			inp.call_PushBtn = c;
			RectTransform ad = Ui.Img("PanelAd", ct, 0f, 0f, 720f, 100f, "ad_banner", false).rectTransform;
			RectTransform body = Ui.Rect("PanelBody", ct, 0f, 0f, 720f, 1280f);
			Ui.Btn("BtnBack", body, -290f, 560f, 120f, 120f, c, "PushSound", "PushBack");

			ctrl.cam = cam;
			ctrl.cnv = cnv;
			ctrl.panelBody = body;
			ctrl.panelAd = ad;
			ctrl.parScreen = bg;
			ctrl.parObjs = objs;
			ctrl.sVoice = voice;
		}

		// one clip per enum value from 0 up to (not including) the combined values at 100, in enum order
		static AudioClip[] Clips<T>(string prefix) where T : struct, Enum
		{
			// Values below 0 or at 100 and above are skipped. An enum with 0, 1, 2 and 100 yields
			// three clips, named prefix plus the lowercased value name.
			System.Collections.Generic.List<AudioClip> l = new System.Collections.Generic.List<AudioClip>();
			foreach (T v in Enum.GetValues(typeof(T)))
			{
				int n = Convert.ToInt32(v);
				if (n >= 0 && n < 100)
				{
					l.Add(Ui.Clip(prefix + v.ToString().ToLower(), 0.8f));
				}
			}
			return l.ToArray();
		}
	}
}
