/*
 * Drives the game from a text script. Start resets the host with a data directory, picks the
 * language, builds the prefabs, registers the four scene builders, loads the title and runs it for
 * 0.2 s. Command then takes one line at a time: it skips blanks and # comments, echoes the line,
 * splits it on whitespace and dispatches it in run. Pointer inputs advance one 1/60 s frame, while
 * clicks, keys and waits run longer spans. target resolves names and #n paths for most commands,
 * and pixels and files report texture colours and saved files.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	// The game as the host runs it: scenes and prefabs registered, the title loaded, then typed commands (60 fps frames).
	public static class Game
	{
		/// <summary>
		/// One frame at 60 fps, about 0.0167 s.
		/// </summary>
		const float Frame = 1f / 60f;

		public static void Start(string dataDir, string lang)
		{
			Host.Reset(dataDir);
			// Any value other than "en", including null, selects Japanese.
			Application.systemLanguage = (lang == "en") ? SystemLanguage.English : SystemLanguage.Japanese;
			Ui.Clear();
			// Prefabs are made before any scene is registered or loaded, because Choice.Build
			// reads Choice.list1Item and list2Item.
			Prefabs.Register();
			Choice.MakePrefabs();
			Host.RegisterScene(AndroidInfo.Scene_01Title, Title.Build);
			Host.RegisterScene(AndroidInfo.Scene_02Choice, Choice.Build);
			Host.RegisterScene(AndroidInfo.Scene_03Paint, Paint.Build);
			Host.RegisterScene(AndroidInfo.Scene_04Play, Play.Build);
			Host.LoadScene(AndroidInfo.Scene_01Title);
			Host.Run(0.2f);
		}

		// Runs one typed command line; false after "quit" or once the game quit itself (Application.Quit).
		public static bool Command(string line)
		{
			line = line.Trim();
			// Blank and # lines return true without being echoed.
			if (line.Length == 0 || line.StartsWith("#"))
			{
				return true;
			}
			Host.Out.WriteLine("> " + line);
			// A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps
			// between repeated spaces. The line is non-empty after Trim, so a[0] always exists.
			string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				// A command that succeeds still ends the session if the game itself has asked to
				// quit.
				return run(a) && !Host.QuitRequested;
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				// Missing arguments (IndexOutOfRange), numbers that won't parse (Format) and
				// unknown key names (Argument, from Enum.Parse) are reported and the session goes
				// on. Any other exception propagates.
				Host.Out.WriteLine("bad command: " + line + " (" + e.Message + ")");
				return true;
			}
		}

		static bool run(string[] a)
		{
			GameObject go;
			switch (a[0])
			{
				case "click":
					if ((go = target(a[1])) != null)
					{
						Host.Click(go);
						Host.Run(0.4f);
					}
					break;
				case "down":
				case "drag":
				case "up":
					if ((go = target(a[1])) != null)
					{
						// Arguments 2 and 3 are local coordinates on the target. TransformPoint
						// turns them into world space and only x and y are passed on, so "down
						// PanelStar 0 0" points at the panel's origin.
						Vector3 p = go.transform.TransformPoint(new Vector3(num(a[2]), num(a[3]), 0f));
						PointerKind k = a[0] == "down" ? PointerKind.Down : a[0] == "drag" ? PointerKind.Drag : PointerKind.Up;
						Host.Pointer(go, k, new Vector2(p.x, p.y));
						Host.Step(Frame);
					}
					break;
				case "press":
					// press, move and release take raw screen coordinates and need no target.
					Host.Press(new Vector2(num(a[1]), num(a[2])));
					Host.Step(Frame);
					break;
				case "move":
					Host.Move(new Vector2(num(a[1]), num(a[2])));
					Host.Step(Frame);
					break;
				case "release":
					Host.Release(new Vector2(num(a[1]), num(a[2])));
					Host.Step(Frame);
					break;
				case "tap":
					if ((go = target(a[1])) != null)
					{
						// tap finds the target's screen point, prints it rounded, then presses and
						// releases there one frame apart.
						Vector2 sp = Host.ScreenPoint(go);
						Host.Out.WriteLine("tap at " + Mathf.Round(sp.x) + " " + Mathf.Round(sp.y));
						Host.Press(sp);
						Host.Step(Frame);
						Host.Release(sp);
						Host.Step(Frame);
					}
					break;
				case "key":
					// The KeyCode name is matched case-insensitively, so "escape" and "Escape"
					// both work.
					Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
					Host.Run(0.1f);
					break;
				case "slide":
					if ((go = target(a[1])) != null)
					{
						go.GetComponent<Slider>().value = num(a[2]);
						Host.Step(Frame);
					}
					break;
				case "send":
					if ((go = target(a[1])) != null)
					{
						// With a fourth word, that word is the single string argument; any words
						// after it are ignored.
						if (a.Length > 3)
						{
							go.SendMessage(a[2], a[3]);
						}
						else
						{
							go.SendMessage(a[2]);
						}
						Host.Step(Frame);
					}
					break;
				case "wait":
					Host.Run(num(a[1]));
					break;
				case "tree":
					// With no name, tree prints the whole hierarchy.
					if (a.Length < 2)
					{
						Host.Out.Write(Host.Tree());
					}
					else if ((go = target(a[1])) != null)
					{
						Host.Out.Write(Host.Tree(go));
					}
					break;
				case "pixels":
					if ((go = target(a[1])) != null)
					{
						pixels(go);
					}
					break;
				case "files":
					files();
					break;
				case "quit":
					return false;
				default:
					Host.Out.WriteLine("unknown command: " + a[0]);
					break;
			}
			return true;
		}

		static float num(string s)
		{
			// Invariant culture makes "0.5" parse the same under any machine locale.
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		// NAME, a path "A/B/C", or a path with "#n" for the n-th child (e.g. "GridWorks/#0/ImgCheck")
		static GameObject target(string name)
		{
			GameObject go = null;
			// Names without # go straight to Host.Find; only paths containing # are walked one
			// segment at a time.
			if (!name.Contains("#"))
			{
				go = Host.Find(name);
			}
			else
			{
				string[] parts = name.Split('/');
				go = Host.Find(parts[0]);
				for (int i = 1; i < parts.Length && go != null; i++)
				{
					Transform t = go.transform;
					int n;
					// "#n" picks the child at index n, and an index out of range gives null, which
					// ends the walk. A segment like "#x" that is not a number is looked up as a
					// child name.
					if (parts[i].StartsWith("#") && int.TryParse(parts[i].Substring(1), out n))
					{
						t = (n >= 0 && n < t.childCount) ? t.GetChild(n) : null;
					}
					else
					{
						t = t.Find(parts[i]);
					}
					go = (t == null) ? null : t.gameObject;
				}
			}
			if (go == null)
			{
				Host.Out.WriteLine("no object: " + name);
			}
			else if (!go.activeInHierarchy)
			{
				Host.Out.WriteLine("(" + name + " is not active)");
			}
			return go;
		}

		// what a texture shows: size and its most used colours
		static void pixels(GameObject go)
		{
			Texture2D tex = null;
			Renderer r = go.GetComponent<Renderer>();
			Image img = go.GetComponent<Image>();
			// When an object has both, the Renderer's material wins over the Image's sprite.
			if (r != null && r.material != null)
			{
				tex = r.material.mainTexture as Texture2D;
			}
			else if (img != null && img.sprite != null)
			{
				tex = img.sprite.texture;
			}
			if (tex == null)
			{
				Host.Out.WriteLine(go.name + ": no texture");
				return;
			}
			Dictionary<string, int> count = new Dictionary<string, int>();
			foreach (Color c in tex.GetPixels())
			{
				// Each channel is rounded to at most two decimals in the key, so near shades
				// merge: 0.501 and 0.499 both become 0.5.
				string k = string.Format(CultureInfo.InvariantCulture, "({0:0.##},{1:0.##},{2:0.##},{3:0.##})", c.r, c.g, c.b, c.a);
				int v;
				count.TryGetValue(k, out v);
				count[k] = v + 1;
			}
			// Prints the five most frequent colour keys with their counts.
			Host.Out.WriteLine(go.name + ": texture " + tex.name + " " + tex.width + "x" + tex.height + ", colours: "
				+ string.Join(", ", count.OrderByDescending(kv => kv.Value).Take(5).Select(kv => kv.Key + " x" + kv.Value)));
		}

		static void files()
		{
			string dir = Application.persistentDataPath;
			// Only file names are listed, sorted ordinally so the order does not depend on
			// culture. A missing directory prints as (none).
			string[] list = Directory.Exists(dir) ? Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(s => s, StringComparer.Ordinal).ToArray() : new string[0];
			Host.Out.WriteLine("files: " + (list.Length == 0 ? "(none)" : string.Join(" ", list)));
		}
	}
}
