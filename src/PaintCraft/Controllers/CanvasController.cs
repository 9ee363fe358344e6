/*
 * Settings (world, picture type and style) are read once from AndroidInfo, and the canvas is built
 * lazily on Start or on the first public call, sized by the outline image or DefaultSize. A stroke
 * runs BeginStroke, any number of StrokeTo calls, then EndStroke; each step edits the paint array
 * and recomposes the texture. EndStroke turns the stroke into a StrokeCommand holding only the
 * changed rectangle before and after, pushes it onto UndoManager and saves the paint layer as a
 * PNG named by world, type and style. completeSave writes the composed picture as a new work
 * through AndroidInfo, deletes that PNG and stops further strokes and saves.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using PaintCraft.Canvas;
using PaintCraft.Tools;

namespace PaintCraft.Controllers
{
	//The picture being painted, on the canvas object.
	//Layers: paint (white where nothing is painted) and, in the colouring style, the outline drawn over it.
	//Canvas mapping: the canvas quad (canvasRenderer's transform, else this one) is centred on its transform,
	//1x1 in local units (world size = localScale), so pixel = ((local.x + 0.5) * width, (local.y + 0.5) * height),
	//pixel (0,0) bottom-left like Texture2D.
	public class CanvasController : MonoBehaviour
	{
		//style value stored by s02 (setNurieType) for the colouring style: outline shown, bucket usable
		public const int NurieTypeColouring = 0;
		/// <summary>
		/// Canvas width and height when AndroidInfo gives no outline image.
		/// </summary>
		public const int DefaultSize = 256;

		public LineConfig LineConfig;

		//renderer that shows the canvas texture (default: the one on this object)
		public Renderer canvasRenderer;

		/// <summary>
		/// Holds finished strokes; an undo pastes pixels back into paint only, so Undo must refresh
		/// the texture after it.
		/// </summary>
		public UndoManager UndoManager = new UndoManager();

		int world;
		int type;
		int nurieType;
		bool isSettingsRead = false;

		int width;
		int height;
		/// <summary>
		/// Paint layer in row-major order: pixel (x, y) is at y * width + x; outline and shown use
		/// the same indexing.
		/// </summary>
		Color[] paint;
		/// <summary>
		/// Null outside the colouring style or without an outline image, which makes isWall always
		/// false and compose return the paint alone.
		/// </summary>
		Color[] outline;
		Color[] shown;
		Texture2D tex;

		//stroke in progress
		StrokeCommand stroke;
		/// <summary>
		/// Tool, colour and radius are copied at BeginStroke, so LineConfig changes mid-stroke take
		/// effect only on the next stroke.
		/// </summary>
		Brush.ToolKind strokeKind;
		Color strokeColor;
		float strokeRadius;
		float lastX, lastY;

		/// <summary>
		/// Set by completeSave; from then on BeginStroke draws nothing and saveWork writes nothing.
		/// </summary>
		bool isCompleteSave = false;
		string completeFileName = "";

		void Awake()
		{
			readSettings();
		}

		void Start()
		{
			buildCanvas();
		}

		void readSettings()
		{
			// Awake and the getters all call this, so whichever runs first reads the settings and
			// the rest reuse them.
			if (isSettingsRead)
			{
				return;
			}
			isSettingsRead = true;
			world = AndroidInfo.getWorld();
			type = AndroidInfo.getType();
			nurieType = AndroidInfo.getNurieType();
		}

		void buildCanvas()
		{
			// paint is set only here, so non-null means built; public entry points call this so
			// they work before Start.
			if (paint != null)
			{
				return;
			}
			readSettings();
			Texture2D ol = AndroidInfo.getOutlineImage(world, type);
			if (ol != null)
			{
				width = ol.width;
				height = ol.height;
			}
			else
			{
				width = height = DefaultSize;
			}
			paint = new Color[width * height];
			for (int i = 0; i < paint.Length; i++)
			{
				paint[i] = Color.white;
			}
			// GetPixels has width * height entries, since the size came from the same image.
			outline = (isNurie() && ol != null) ? ol.GetPixels() : null;

			// Runs after paint is filled white, so a saved work replaces the white only when it
			// loads and matches the size.
			loadWork();

			tex = new Texture2D(width, height, TextureFormat.RGBA32, false);
			tex.name = "canvas_w" + world + "_" + type.ToString("00");
			if (canvasRenderer == null)
			{
				canvasRenderer = GetComponent<Renderer>();
			}
			if (canvasRenderer != null)
			{
				if (canvasRenderer.sharedMaterial == null)
				{
					canvasRenderer.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
				}
				canvasRenderer.material.mainTexture = tex;
			}
			refresh();
		}

		public int getWorld()
		{
			readSettings();
			return world;
		}

		public int getType()
		{
			readSettings();
			return type;
		}

		//colouring style: outline over the paint, bucket fills up to its lines
		public bool isNurie()
		{
			readSettings();
			return nurieType == NurieTypeColouring;
		}

		//world point -> canvas pixel (continuous); true when inside the canvas
		public bool WorldToCanvas(Vector3 worldPos, out Vector2 pixel)
		{
			buildCanvas();
			Transform tr = (canvasRenderer != null) ? canvasRenderer.transform : transform;
			Vector3 local = tr.InverseTransformPoint(worldPos);
			// e.g. width 256 and local.x 0.25 give pixel.x (0.25 + 0.5) * 256 = 192; local.x -0.5
			// gives 0.
			pixel = new Vector2((local.x + 0.5f) * width, (local.y + 0.5f) * height);
			// Left and bottom edges count as inside; right and top edges (x = width, y = height)
			// do not.
			return pixel.x >= 0f && pixel.x < width && pixel.y >= 0f && pixel.y < height;
		}

		//----- strokes (canvas pixel positions) -----

		public void BeginStroke(Vector2 p)
		{
			buildCanvas();
			// A new press first closes any open stroke, so each stroke becomes its own undo step.
			if (stroke != null)
			{
				EndStroke();
			}
			if (isCompleteSave || LineConfig == null || LineConfig.Brush == null)
			{
				return;
			}
			strokeKind = LineConfig.Brush.Kind;
			// The magnifier never paints, and the bucket works only in the colouring style.
			if (strokeKind == Brush.ToolKind.Magnifier || (strokeKind == Brush.ToolKind.Bucket && !isNurie()))
			{
				return;
			}
			Color c = (strokeKind == Brush.ToolKind.Eraser) ? Color.white : LineConfig.Color.Color;
			// Channels are rounded to 8-bit steps, the same steps colorKey and the saved PNG use,
			// so a later fill matches pixels painted here: 0.5 becomes 128 / 255.
			strokeColor = new Color(q8(c.r), q8(c.g), q8(c.b), 1f);
			// Radius is half the scaled size, at least half a pixel: Size 8 at Scale 1 gives 4.
			strokeRadius = Mathf.Max(0.5f, LineConfig.Brush.Size * LineConfig.Scale * 0.5f);

			stroke = new StrokeCommand(this);
			// The copy must come before the first dab or fill, since AfterCommand finds changes by
			// comparing with it.
			stroke.BeforeCommand();

			if (strokeKind == Brush.ToolKind.Bucket)
			{
				floodFill((int)p.x, (int)p.y, strokeColor);
			}
			else
			{
				dab(p.x, p.y);
				lastX = p.x;
				lastY = p.y;
			}
			refresh();
		}

		public void StrokeTo(Vector2 p)
		{
			// A bucket fill happens once at BeginStroke; moves do nothing.
			if (stroke == null || strokeKind == Brush.ToolKind.Bucket)
			{
				return;
			}
			float dx = p.x - lastX;
			float dy = p.y - lastY;
			float len = Mathf.Sqrt(dx * dx + dy * dy);
			// Dabs are a quarter radius apart, never under one pixel: radius 4 gives 1, radius 16
			// gives 4.
			float spacing = Mathf.Max(1f, strokeRadius / 4f);
			// lastX and lastY stay put, so several short moves add up until one reaches the
			// spacing.
			if (len < spacing)
			{
				return;
			}
			// e.g. len 10, spacing 4: dabs at 4 and 8; t leaves the loop at 12, is stepped back to
			// 8, and the last point moves 8 along, carrying the other 2 into the next call.
			float t = spacing;
			for (; t <= len; t += spacing)
			{
				dab(lastX + dx * t / len, lastY + dy * t / len);
			}
			t -= spacing;
			lastX += dx * t / len;
			lastY += dy * t / len;
			refresh();
		}

		//finishes the stroke: one undo step and the work in progress saved, when it changed anything
		public void EndStroke()
		{
			if (stroke == null)
			{
				return;
			}
			StrokeCommand cmd = stroke;
			stroke = null;
			cmd.AfterCommand();
			// A stroke that changed no pixel, such as painting over the same colour, leaves no
			// undo step and no save.
			if (cmd.isEmpty())
			{
				return;
			}
			UndoManager.Push(cmd);
			saveWork();
		}

		public void Undo()
		{
			// Closes an open stroke first, so the undo removes it rather than the one before.
			if (stroke != null)
			{
				EndStroke();
			}
			// False on empty history: nothing changed, so there is no refresh or save.
			if (UndoManager.Undo())
			{
				refresh();
				saveWork();
			}
		}

		static float q8(float v)
		{
			return Mathf.Round(Mathf.Clamp01(v) * 255f) / 255f;
		}

		static int colorKey(Color c)
		{
			// Packs 8 bits per channel as RGBA; white gives all bits set, which is -1 as an int,
			// harmless since keys are only compared for equality.
			return (Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f) << 24) | (Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f) << 16)
				| (Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f) << 8) | Mathf.RoundToInt(Mathf.Clamp01(c.a) * 255f);
		}

		bool isWall(int i)
		{
			// An outline pixel at least half opaque is a line: the bucket neither starts nor
			// spreads there.
			return outline != null && outline[i].a >= 0.5f;
		}

		void dab(float cx, float cy)
		{
			float r = strokeRadius;
			// The dab's bounding box, clipped to the canvas, so a dab over an edge paints only the
			// part inside.
			int x0 = Mathf.Max(0, Mathf.FloorToInt(cx - r));
			int x1 = Mathf.Min(width - 1, Mathf.CeilToInt(cx + r));
			int y0 = Mathf.Max(0, Mathf.FloorToInt(cy - r));
			int y1 = Mathf.Min(height - 1, Mathf.CeilToInt(cy + r));
			float r2 = r * r;
			for (int y = y0; y <= y1; y++)
			{
				// Distance is measured to pixel centres: a dab of radius 0.5 at (10.5, 10.5)
				// covers pixel (10, 10) only.
				float dy = y + 0.5f - cy;
				for (int x = x0; x <= x1; x++)
				{
					float dx = x + 0.5f - cx;
					if (dx * dx + dy * dy <= r2)
					{
						paint[y * width + x] = strokeColor;
					}
				}
			}
		}

		//4-neighbour fill of the area of the touched pixel's colour, stopped by outline lines
		void floodFill(int x, int y, Color c)
		{
			if (x < 0 || x >= width || y < 0 || y >= height)
			{
				return;
			}
			int start = y * width + x;
			if (isWall(start))
			{
				return;
			}
			int target = colorKey(paint[start]);
			// Filling with the area's own colour would change nothing.
			if (target == colorKey(c))
			{
				return;
			}
			// seen marks a pixel when it is pushed, so each is pushed at most once; an explicit
			// stack keeps the call depth flat however large the area.
			bool[] seen = new bool[paint.Length];
			Stack<int> st = new Stack<int>();
			st.Push(start);
			seen[start] = true;
			while (st.Count > 0)
			{
				int i = st.Pop();
				paint[i] = c;
				int px = i % width;
				int py = i / width;
				if (px > 0) tryPush(st, seen, i - 1, target);
				if (px < width - 1) tryPush(st, seen, i + 1, target);
				if (py > 0) tryPush(st, seen, i - width, target);
				if (py < height - 1) tryPush(st, seen, i + width, target);
			}
		}

		void tryPush(Stack<int> st, bool[] seen, int i, int target)
		{
			// Only exact colour keys join the area, so any differing colour borders it just as a
			// line does.
			if (seen[i] || isWall(i) || colorKey(paint[i]) != target)
			{
				return;
			}
			seen[i] = true;
			st.Push(i);
		}

		//paint with the outline over it (colouring style)
		Color[] compose(Color[] res)
		{
			for (int i = 0; i < paint.Length; i++)
			{
				Color p = paint[i];
				if (outline != null)
				{
					Color o = outline[i];
					float a = Mathf.Clamp01(o.a);
					// Paint blends toward the outline by its alpha: black at alpha 0.5 over white
					// gives grey 0.5; the result is opaque.
					p = new Color(p.r + (o.r - p.r) * a, p.g + (o.g - p.g) * a, p.b + (o.b - p.b) * a, 1f);
				}
				res[i] = p;
			}
			return res;
		}

		void refresh()
		{
			if (tex == null)
			{
				return;
			}
			if (shown == null || shown.Length != paint.Length)
			{
				shown = new Color[paint.Length];
			}
			tex.SetPixels(compose(shown));
			tex.Apply();
		}

		//----- work in progress: the paint layer as PNG in the data folder -----

		//e.g. <persistentDataPath>/paintwork_w1_t01_s0.png
		public string getWorkFilePath()
		{
			readSettings();
			// One file per world, type and style, so the two styles of a picture keep separate
			// work.
			return Path.Combine(Application.persistentDataPath,
				"paintwork_w" + world + "_t" + type.ToString("00") + "_s" + nurieType + ".png");
		}

		void loadWork()
		{
			string path = getWorkFilePath();
			if (!File.Exists(path))
			{
				return;
			}
			Texture2D t = new Texture2D(2, 2);
			// A file that fails to decode or has another size is ignored, leaving the white paint.
			if (!t.LoadImage(File.ReadAllBytes(path)) || t.width != width || t.height != height)
			{
				return;
			}
			Color[] px = t.GetPixels();
			for (int i = 0; i < paint.Length; i++)
			{
				Color c = px[i];
				paint[i] = new Color(c.r, c.g, c.b, 1f);
			}
		}

		void saveWork()
		{
			// After completeSave nothing is written, so the deleted work file stays gone.
			if (isCompleteSave)
			{
				return;
			}
			Texture2D t = new Texture2D(width, height, TextureFormat.RGBA32, false);
			t.SetPixels(paint);
			t.Apply();
			string path = getWorkFilePath();
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, t.EncodeToPNG());
		}

		public void deleteWorkFile()
		{
			string path = getWorkFilePath();
			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}

		//----- completion -----

		//saves the finished picture as a new work (ticked for play, shown first in play) and drops the work in progress
		public void completeSave()
		{
			buildCanvas();
			if (stroke != null)
			{
				EndStroke();
			}
			Texture2D pic = new Texture2D(width, height, TextureFormat.RGBA32, false);
			// Unlike saveWork, the picture is the composed image, with the outline over the paint.
			pic.SetPixels(compose(new Color[paint.Length]));
			pic.Apply();
			AndroidInfo.workObjs rec = AndroidInfo.addNewWork(world, type, pic);
			// With no record returned, completeFileName stays empty, yet the work file is still
			// deleted and completion still set.
			if (rec != null)
			{
				AndroidInfo.setUnoForPlay(rec.num);
				completeFileName = rec.fileName;
			}
			deleteWorkFile();
			isCompleteSave = true;
		}

		public bool isCompleteSaveOk()
		{
			return isCompleteSave;
		}

		//the new work's file name (what AndroidInfo.getImageToTexture2D takes)
		public string getCompleteDataFilePath()
		{
			return completeFileName;
		}

		//one stroke: the pixels before and after in the rectangle it changed
		class StrokeCommand : ICanvasCommand
		{
			CanvasController cc;
			Color[] full;
			/// <summary>
			/// Changed rectangle: left, bottom, width and height in canvas pixels; rw 0 means
			/// nothing changed.
			/// </summary>
			int rx, ry, rw, rh;
			Color[] before;
			Color[] after;

			public StrokeCommand(CanvasController c)
			{
				cc = c;
			}

			public bool isEmpty()
			{
				return rw <= 0;
			}

			public void BeforeCommand()
			{
				full = (Color[])cc.paint.Clone();
			}

			public void AfterCommand()
			{
				int w = cc.width;
				int h = cc.height;
				int minX = w, minY = h, maxX = -1, maxY = -1;
				for (int y = 0; y < h; y++)
				{
					for (int x = 0; x < w; x++)
					{
						int i = y * w + x;
						// Scans the whole canvas, width * height exact float comparisons per
						// stroke.
						if (!sameColor(full[i], cc.paint[i]))
						{
							if (x < minX) minX = x;
							if (x > maxX) maxX = x;
							if (y < minY) minY = y;
							if (y > maxY) maxY = y;
						}
					}
				}
				if (maxX < 0)
				{
					rw = rh = 0;
					full = null;
					return;
				}
				rx = minX;
				ry = minY;
				// e.g. changes at x 3 to 7 give rx 3 and rw 5.
				rw = maxX - minX + 1;
				rh = maxY - minY + 1;
				before = copyRect(full);
				after = copyRect(cc.paint);
				full = null;
			}

			static bool sameColor(Color a, Color b)
			{
				return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a;
			}

			public void Undo()
			{
				// Writes paint only; the caller refreshes the texture, as CanvasController.Undo
				// does.
				pasteRect(before);
			}

			public void Redo()
			{
				pasteRect(after);
			}

			Color[] copyRect(Color[] src)
			{
				Color[] res = new Color[rw * rh];
				for (int y = 0; y < rh; y++)
				{
					// Copied row by row, since each rectangle row is rw pixels inside a canvas row
					// of width pixels.
					System.Array.Copy(src, (ry + y) * cc.width + rx, res, y * rw, rw);
				}
				return res;
			}

			void pasteRect(Color[] src)
			{
				if (src == null)
				{
					return;
				}
				for (int y = 0; y < rh; y++)
				{
					System.Array.Copy(src, y * rw, cc.paint, (ry + y) * cc.width + rx, rw);
				}
			}
		}
	}
}
