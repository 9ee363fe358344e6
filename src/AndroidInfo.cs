/*
 * Gathers the static helpers the scenes share. Settings live in PlayerPrefs, and every setter
 * saves immediately; colours are stored as four comma-separated invariant-culture floats. Saved
 * works are PNG files in the persistent data folder, and the file name itself records world, type,
 * serial number, play flag and stars. Listing, renaming and deleting works therefore means parsing
 * and rebuilding names, and each work has a small file and a "_full" original. Art is loaded
 * through ResMng and prefabs through Resources, with a fixed table of type counts per world.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

using Valrelio.EduApp35;

/// <summary>
/// Static helpers shared by the scenes: settings (PlayerPrefs), works (PNG files in the data folder,
/// the file name is the record), art (ResMng), prefabs (Resources), screen geometry and maths.
/// </summary>
public class AndroidInfo
{
	// シーン名
	public const string Scene_01Title = "s01_Title";
	public const string Scene_02Choice = "s02_Choice";
	public const string Scene_03Paint = "s03_Paint";
	public const string Scene_04Play = "s04_Play";

	// mainBgm.bgms の番号
	public const int Bgm_Title = 0;
	public const int Bgm_Choice = 1;
	public const int Bgm_Paint = 2;
	public const int Bgm_Play_Bugs = 3;
	public const int Bgm_Play_Train = 4;
	public const int Bgm_Play_Sea = 5;

	// 世界ごとの型の数とプレハブのフォルダ名 (world 1..3)
	static readonly int[] typeCounts = { 3, 2, 6 };
	/// <summary>
	/// Shares its order with typeCounts: world n uses index n - 1. For example, world 3 is "Sea"
	/// with 6 types.
	/// </summary>
	static readonly string[] worldNames = { "Bugs", "Train", "Sea" };

	// 広告帯: 幅360dpの画面で50dpのバナー
	const float adBandPerWidth = 50.0f / 360.0f;

	// 作品ファイル名: w{world}_t{type:00}_n{num:0000}_u{1|0}_s{star}.png (小), 同名 + "_full" (原寸)
	const string detailSuffix = "_full";
	/// <summary>
	/// Groups are world, type, serial, play flag and a one-digit star, as in
	/// "w2_t01_n0007_u1_s3.png". Names ending in "_full" do not match, so listings see only the
	/// small copies.
	/// </summary>
	static readonly Regex workName = new Regex(@"^w(\d+)_t(\d+)_n(\d+)_u([01])_s(\d)\.png$");

	/// <summary>
	/// Filled by makeScreenInfo. minX through maxY are the screen edges in world units, and minY2
	/// is the world y at the top of the ad band.
	/// </summary>
	public class ScreenInfo
	{
		public Camera cam;
		public float cnvW;
		public float cnvH;
		public float AdSize2;
		public float minX;
		public float maxX;
		public float minY;
		public float minY2;
		public float maxY;
		public mainSound csMainSound;
		public soundVoice csSoundVoice;

		// タップした所にエフェクトを出す (ワールド座標, z 0)
		public void tapEffect(GameObject prefab)
		{
			// It acts only on the frame the primary button goes down.
			if (prefab == null || cam == null || !Input.GetMouseButtonDown(0))
			{
				return;
			}
			Vector3 v = Input.mousePosition;
			scrPointTo3DPoint(this, ref v);
			Object.Instantiate(prefab, v, Quaternion.identity);
		}
	}

	/// <summary>
	/// no is the position in the list getWorkCount returns. num is a serial shared by all worlds.
	/// </summary>
	public class workObjs
	{
		public int no;
		public int num;
		public int type;
		public int star;
		public bool isUse;
		public string fileName;
		public GameObject g;
	}

	public class pictureInfo
	{
		public int no;
		public string fpath;
	}

	public class lineInfo
	{
		public List<Vector3> linePoints;
		public List<float> lineLength;
		public List<float> lineDegs;
	}

	/*サウンド-----------------------------*/
	public static int getSe()
	{
		// The sound flags use -1 for off and treat any other value as on. The default is 1.
		return PlayerPrefs.GetInt("prefKeySe", 1);
	}
	public static void setSe(int v)
	{
		setInt("prefKeySe", v);
	}
	public static int getBgm()
	{
		return PlayerPrefs.GetInt("prefKeyBgm", 1);
	}
	public static void setBgm(int v)
	{
		setInt("prefKeyBgm", v);
	}
	public static bool isOn(int v)
	{
		return v != -1;
	}
	public static int reverseVal(int v)
	{
		// Flips the flag: -1 becomes 1, and any other value becomes -1.
		return (v == -1) ? 1 : -1;
	}
	public static void setBgmVolume(AudioSource a, int v)
	{
		if (a != null)
		{
			a.volume = isOn(v) ? 1.0f : 0.0f;
		}
	}

	// 残り続けるサウンドオブジェクトを探すか作って、指定のBGMを流す
	public static void getSeBgm(out mainSound snd, out AudioSource asBgm, int bgm)
	{
		snd = null;
		asBgm = null;
		// A loaded copy is renamed "SoundObj" and kept across scene loads, so later calls find it
		// instead of loading it again.
		GameObject go = GameObject.Find("SoundObj");
		if (go == null)
		{
			Object pf = Resources.Load("SoundObj");
			if (pf == null)
			{
				return;
			}
			go = Object.Instantiate(pf) as GameObject;
			go.name = "SoundObj";
			Object.DontDestroyOnLoad(go);
		}
		snd = go.GetComponent<mainSound>();
		asBgm = go.GetComponent<AudioSource>();
		mainBgm mb = go.GetComponent<mainBgm>();
		// If a part is missing or bgm is out of range, snd and asBgm stay set but playback is left
		// alone.
		if (asBgm == null || mb == null || mb.bgms == null || bgm < 0 || bgm >= mb.bgms.Length)
		{
			return;
		}
		int on = getBgm();
		setBgmVolume(asBgm, on);
		asBgm.loop = true;
		// The same clip keeps playing uninterrupted across scenes. Only a different clip stops the
		// source and replaces the clip.
		if (asBgm.clip != mb.bgms[bgm])
		{
			asBgm.Stop();
			asBgm.clip = mb.bgms[bgm];
		}
		// When music is off the clip is still assigned but not played.
		if (isOn(on) && !asBgm.isPlaying)
		{
			asBgm.Play();
		}
	}

	/*画面-----------------------------*/
	public static ScreenInfo makeScreenInfo(Camera cam, Canvas cnv, mainSound snd)
	{
		ScreenInfo s = new ScreenInfo();
		s.cam = cam;
		s.csMainSound = snd;
		RectTransform rt = cnv.GetComponent<RectTransform>();
		s.cnvW = rt.sizeDelta.x;
		s.cnvH = rt.sizeDelta.y;
		// The ad band is 50/360 of the canvas width in canvas units, so a width of 720 gives 100.
		// It is 0 once the no-ads value is stored.
		s.AdSize2 = isNoAds() ? 0.0f : s.cnvW * adBandPerWidth;
		if (cam != null)
		{
			Vector3 lb = cam.ScreenToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f));
			Vector3 rt2 = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0.0f));
			s.minX = lb.x;
			s.minY = lb.y;
			s.maxX = rt2.x;
			s.maxY = rt2.y;
			// Converts the band from canvas units to world units. For example, cnvH 1280, band 100
			// and world height 10 give minY + 0.78125.
			s.minY2 = s.minY + (s.maxY - s.minY) * (s.AdSize2 / s.cnvH);
		}
		return s;
	}

	static bool isNoAds()
	{
		return PlayerPrefs.GetInt(Purchaser.kProductIDNoadsPack, 0) == Define.prefValueUnlockInt;
	}

	// body: 広告帯の上の場所に収まるように拡大縮小し、上端をキャンバス上端に合わせて左右中央に置く
	// ad: 幅 cnvW, 高さ adSize2 でキャンバス下端に置く
	// 位置は親の原点 = キャンバス中心として anchoredPosition に入れる
	// 戻り値: body の設計サイズ (sizeDelta)
	public static Vector2 setBodyAdSize(RectTransform body, RectTransform ad, float cnvW, float adSize2)
	{
		// For a 1080 by 1920 screen with a 720 by 1280 body and a band of 100, cnvH is 1280. The
		// scale s is min(1, 1180 / 1280) = 0.921875.
		float cnvH = cnvW * Screen.height / Screen.width;
		Vector2 size = body.sizeDelta;
		float s = Mathf.Min(cnvW / size.x, (cnvH - adSize2) / size.y);
		body.localScale = new Vector3(s, s, 1.0f);
		// The x term keeps the scaled body centred for any pivot. The y term puts its top edge at
		// the canvas top; with pivot 0.5 in the example, y = 640 − 590 = 50.
		body.anchoredPosition = new Vector2((body.pivot.x - 0.5f) * size.x * s, cnvH / 2.0f - (1.0f - body.pivot.y) * size.y * s);
		if (ad != null)
		{
			ad.localScale = Vector3.one;
			ad.sizeDelta = new Vector2(cnvW, adSize2);
			// Puts the band's bottom at the canvas bottom. With a centre pivot in the example, y =
			// −640 + 50 = −590.
			ad.anchoredPosition = new Vector2((ad.pivot.x - 0.5f) * cnvW, -cnvH / 2.0f + ad.pivot.y * adSize2);
		}
		return size;
	}

	// スクリーン座標 -> ワールド座標 (z 0)
	public static void scrPointTo3DPoint(ScreenInfo scr, ref Vector3 v)
	{
		v = scr.cam.ScreenToWorldPoint(new Vector3(v.x, v.y, 0.0f));
		// Depth is forced to 0 after conversion so the point lies on the play plane.
		v.z = 0.0f;
	}

	public static GameObject getTapEffect()
	{
		return Resources.Load("TapEffect") as GameObject;
	}

	/*選択・設定-----------------------------*/
	public static bool isFirstPlay()
	{
		return PlayerPrefs.GetInt("prefKeyFirstPlay", 0) == 0;
	}
	public static void setFirstPlay()
	{
		setInt("prefKeyFirstPlay", 1);
	}
	public static int getCatalogSort()
	{
		int v = PlayerPrefs.GetInt("prefKeyCatalogSort", 0);
		// Stored values outside 0 to 2 read as 0.
		return (v < 0 || v > 2) ? 0 : v;
	}
	public static void setCatalogSort(int v)
	{
		setInt("prefKeyCatalogSort", v);
	}
	public static int getWorld()
	{
		return PlayerPrefs.GetInt("prefKeyWorld", 1);
	}
	public static void setWorld(int v)
	{
		setInt("prefKeyWorld", v);
	}
	public static int getType()
	{
		return PlayerPrefs.GetInt("prefKeyType", 1);
	}
	public static void setType(int v)
	{
		setInt("prefKeyType", v);
	}
	public static int getNurieType()
	{
		return PlayerPrefs.GetInt("prefKeyNurieType", 0);
	}
	public static void setNurieType(int v)
	{
		setInt("prefKeyNurieType", v);
	}
	public static int getPenSelect()
	{
		return PlayerPrefs.GetInt("prefKeyPenSelect", 0);
	}
	public static void setPenSelect(int v)
	{
		setInt("prefKeyPenSelect", v);
	}
	public static int getPrevPenSelect()
	{
		return PlayerPrefs.GetInt("prefKeyPrevPenSelect", 0);
	}
	public static void setPrevPenSelect(int v)
	{
		setInt("prefKeyPrevPenSelect", v);
	}
	public static int getPenSize()
	{
		return PlayerPrefs.GetInt("prefKeyPenSize", 1);
	}
	public static void setPenSize(int v)
	{
		setInt("prefKeyPenSize", v);
	}
	public static int getUnoForPlay()
	{
		return PlayerPrefs.GetInt("prefKeyUnoForPlay", -1);
	}
	public static void setUnoForPlay(int v)
	{
		setInt("prefKeyUnoForPlay", v);
	}
	// 現在の色
	public static Color getPalleteColor()
	{
		return getColor("prefKeyPalleteColor", Color.black);
	}
	public static void setPalleteColor(Color c)
	{
		setColor("prefKeyPalleteColor", c);
	}
	// 色の履歴 (空き = Color.clear)
	public static Color getPalleteColor(int i)
	{
		// History slots use the key with an index appended. Unset slots read as clear, which keeps
		// them apart from the current-colour key.
		return getColor("prefKeyPalleteColor" + i, Color.clear);
	}
	public static void setPalleteColor(int i, Color c)
	{
		setColor("prefKeyPalleteColor" + i, c);
	}
	public static bool isJapanLang()
	{
		return Application.systemLanguage == SystemLanguage.Japanese;
	}

	static void setInt(string key, int v)
	{
		PlayerPrefs.SetInt(key, v);
		PlayerPrefs.Save();
	}
	static Color getColor(string key, Color def)
	{
		// A missing key gives an empty string, which splits into one part, so the default is
		// returned.
		string[] a = PlayerPrefs.GetString(key, string.Empty).Split(',');
		float[] f = new float[4];
		if (a.Length != 4)
		{
			return def;
		}
		for (int i = 0; i < 4; i++)
		{
			// The invariant culture keeps a comma decimal separator from breaking the four-part
			// split.
			if (!float.TryParse(a[i], NumberStyles.Float, CultureInfo.InvariantCulture, out f[i]))
			{
				return def;
			}
		}
		return new Color(f[0], f[1], f[2], f[3]);
	}
	static void setColor(string key, Color c)
	{
		CultureInfo ci = CultureInfo.InvariantCulture;
		// The round-trip "R" format reads back as exactly the same floats.
		PlayerPrefs.SetString(key, c.r.ToString("R", ci) + "," + c.g.ToString("R", ci) + "," + c.b.ToString("R", ci) + "," + c.a.ToString("R", ci));
		PlayerPrefs.Save();
	}

	/*作品ファイル-----------------------------*/
	static string dataPath(string name)
	{
		return Path.Combine(Application.persistentDataPath, name);
	}

	static string makeWorkName(int world, int type, int num, bool isUse, int star)
	{
		// For example, (2, 1, 7, true, 3) gives "w2_t01_n0007_u1_s3.png".
		return "w" + world + "_t" + type.ToString("00") + "_n" + num.ToString("0000") + "_u" + (isUse ? "1" : "0") + "_s" + star + ".png";
	}

	// ファイル名を作品情報にする (作品でなければ null)
	static workObjs parseWorkName(string fileName, out int world)
	{
		world = 0;
		// The directory is stripped before matching, and a null name is treated as empty, which
		// does not match.
		Match m = workName.Match(Path.GetFileName(fileName ?? string.Empty));
		if (!m.Success)
		{
			return null;
		}
		world = int.Parse(m.Groups[1].Value);
		workObjs w = new workObjs();
		w.type = int.Parse(m.Groups[2].Value);
		w.num = int.Parse(m.Groups[3].Value);
		w.isUse = m.Groups[4].Value == "1";
		w.star = int.Parse(m.Groups[5].Value);
		w.fileName = Path.GetFileName(fileName);
		return w;
	}

	static List<workObjs> listWorks(int world)
	{
		List<workObjs> lst = new List<workObjs>();
		if (!Directory.Exists(Application.persistentDataPath))
		{
			return lst;
		}
		// The glob also returns "_full" files and any other w*.png, and the regex drops them.
		foreach (string f in Directory.GetFiles(Application.persistentDataPath, "w*.png"))
		{
			int w;
			workObjs wk = parseWorkName(f, out w);
			// World 0 selects works from every world.
			if (wk != null && (world == 0 || w == world))
			{
				lst.Add(wk);
			}
		}
		// Sorting by num ascending keeps the last entry as the highest serial, which addNewWork
		// relies on.
		lst.Sort((a, b) => a.num - b.num);
		return lst;
	}

	// 世界の作品一覧 (no = 一覧の番号, num = 通し番号の昇順)
	public static List<workObjs> getWorkCount(int world, bool onlyForPlay)
	{
		List<workObjs> lst = listWorks(world);
		if (onlyForPlay)
		{
			lst.RemoveAll(w => !w.isUse);
		}
		for (int i = 0; i < lst.Count; i++)
		{
			// no is assigned after filtering, so it is the position in this returned list.
			lst[i].no = i;
		}
		return lst;
	}

	// 新しい作品を保存する (原寸 + 半分の大きさの写し, プレイに使う, 星 0)
	public static workObjs addNewWork(int world, int type, Texture2D picture)
	{
		List<workObjs> all = listWorks(0);
		// The new serial is the highest across all worlds plus one, or 1 when there are no works
		// yet.
		int num = (all.Count > 0) ? all[all.Count - 1].num + 1 : 1;
		workObjs wk = new workObjs();
		// The new work has the highest serial, so this is the index it will take in this world's
		// unfiltered list.
		wk.no = getWorkCount(world, false).Count;
		wk.num = num;
		wk.type = type;
		wk.star = 0;
		wk.isUse = true;
		wk.fileName = makeWorkName(world, type, num, true, 0);
		Directory.CreateDirectory(Application.persistentDataPath);
		// The original is written under the "_full" name first, then the half-size copy under the
		// plain name.
		File.WriteAllBytes(dataPath(changeDetailImage(wk.fileName)), picture.EncodeToPNG());
		File.WriteAllBytes(dataPath(wk.fileName), halfSize(picture).EncodeToPNG());
		return wk;
	}

	static Texture2D halfSize(Texture2D src)
	{
		// Each output pixel averages a 2 by 2 block, with reads clamped at the edges. For example,
		// a 1-pixel-wide source reads column 0 twice.
		int w = Mathf.Max(1, src.width / 2);
		int h = Mathf.Max(1, src.height / 2);
		Texture2D dst = new Texture2D(w, h);
		for (int y = 0; y < h; y++)
		{
			for (int x = 0; x < w; x++)
			{
				int sx = Mathf.Min(x * 2, src.width - 1);
				int sy = Mathf.Min(y * 2, src.height - 1);
				int sx1 = Mathf.Min(sx + 1, src.width - 1);
				int sy1 = Mathf.Min(sy + 1, src.height - 1);
				Color c = (src.GetPixel(sx, sy) + src.GetPixel(sx1, sy) + src.GetPixel(sx, sy1) + src.GetPixel(sx1, sy1)) * 0.25f;
				dst.SetPixel(x, y, c);
			}
		}
		// Apply commits the written pixels before the texture is encoded.
		dst.Apply();
		return dst;
	}

	// 原寸の絵のファイル名
	public static string changeDetailImage(string fileName)
	{
		// For example, "w1_t02_n0003_u1_s0.png" becomes "w1_t02_n0003_u1_s0_full.png". Empty names
		// and names already ending in "_full.png" come back unchanged.
		if (string.IsNullOrEmpty(fileName) || fileName.EndsWith(detailSuffix + ".png"))
		{
			return fileName;
		}
		return Path.ChangeExtension(fileName, null) + detailSuffix + ".png";
	}

	// チェックと星を名前に入れて両方のファイルを改名し、新しい名前を返す
	public static string setDetailInfo(string fileName, bool isUse, int star)
	{
		int world;
		workObjs wk = parseWorkName(fileName, out world);
		if (wk == null)
		{
			return fileName;
		}
		// World, type and serial are kept and stars are clamped to 0 to 3, so only the u and s
		// parts of the name can change.
		string nname = makeWorkName(world, wk.type, wk.num, isUse, Mathf.Clamp(star, 0, 3));
		if (nname != wk.fileName)
		{
			// Both the small and the full file are renamed, and a file already at the new name is
			// replaced.
			moveFile(wk.fileName, nname);
			moveFile(changeDetailImage(wk.fileName), changeDetailImage(nname));
		}
		return nname;
	}

	static void moveFile(string from, string to)
	{
		if (File.Exists(dataPath(from)))
		{
			File.Delete(dataPath(to));
			File.Move(dataPath(from), dataPath(to));
		}
	}

	public static void removeFile(string fileName)
	{
		// Both the small and the full file are deleted.
		File.Delete(dataPath(fileName));
		File.Delete(dataPath(changeDetailImage(fileName)));
	}

	// データフォルダのPNGを読む (無ければ null)
	public static Texture2D getImageToTexture2D(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		string path = dataPath(name);
		if (!File.Exists(path))
		{
			return null;
		}
		// The 2 by 2 size is only a start; LoadImage resizes the texture to match the PNG.
		Texture2D tex = new Texture2D(2, 2);
		if (!tex.LoadImage(File.ReadAllBytes(path)))
		{
			return null;
		}
		tex.name = Path.GetFileNameWithoutExtension(path);
		return tex;
	}

	// 無ければ Image はそのまま
	public static Sprite getImageToSprite(Image img, string name)
	{
		return setSprite(img, getImageToTexture2D(name));
	}

	static Sprite toSprite(Texture2D tex)
	{
		Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
		sp.name = tex.name;
		return sp;
	}

	// テクスチャがあれば Image に入れる
	static Sprite setSprite(Image img, Texture2D tex)
	{
		// A null texture leaves the Image's current sprite untouched.
		if (tex == null)
		{
			return null;
		}
		img.sprite = toSprite(tex);
		return img.sprite;
	}

	/*絵 (StreamingAssets)-----------------------------*/
	static bool isPicture(int world, int type)
	{
		// World must be 1 to 3 and type within that world's count, so world 2 accepts types 1 and
		// 2.
		return world >= 1 && world <= typeCounts.Length && type >= 1 && type <= typeCounts[world - 1];
	}

	static Texture2D loadArt(string fname)
	{
		Texture2D tex = ResMng.ResourcesLoad(fname);
		if (tex != null)
		{
			tex.name = fname;
		}
		return tex;
	}

	public static List<pictureInfo> getPictureInfo(int world)
	{
		List<pictureInfo> lst = new List<pictureInfo>();
		// The loop stops at the first invalid type, so an invalid world gives an empty list.
		for (int t = 1; isPicture(world, t); t++)
		{
			pictureInfo p = new pictureInfo();
			p.no = t;
			p.fpath = "icon/w" + world + "_" + t.ToString("00");
			lst.Add(p);
		}
		return lst;
	}

	public static Sprite getIconImageToSprite(Image img, string fpath)
	{
		return setSprite(img, loadArt(fpath));
	}

	public static Sprite getBackGroundImage(int world)
	{
		Texture2D tex = loadArt("bg/bg" + world);
		return (tex == null) ? null : toSprite(tex);
	}

	// カラーピッカー画像 (pos 1..6) を Image に入れ、色を読むためのテクスチャを返す
	public static Texture2D getColorPickerImageToSprite(Image img, int pos)
	{
		Texture2D tex = loadArt("colorpicker/cp" + pos);
		setSprite(img, tex);
		return tex;
	}

	// 塗り絵の線画 (無ければ null)
	public static Texture2D getOutlineImage(int world, int type)
	{
		if (!isPicture(world, type))
		{
			return null;
		}
		return loadArt("outline/w" + world + "_" + type.ToString("00"));
	}

	/*プレハブ (Resources)-----------------------------*/
	public static GameObject[] loadPlayPrehab(int world)
	{
		if (world < 1 || world > typeCounts.Length)
		{
			return new GameObject[0];
		}
		GameObject[] a = new GameObject[typeCounts[world - 1]];
		for (int t = 1; t <= a.Length; t++)
		{
			// For example, world 2 type 1 loads "s04_02Train/play01". A missing prefab leaves a
			// null entry.
			a[t - 1] = Resources.Load("s04_0" + world + worldNames[world - 1] + "/play" + t.ToString("00")) as GameObject;
		}
		return a;
	}

	// 完成アニメを作り、保存した絵を貼って返す (無ければ null)
	public static compPaintAnime getPaintCompleteEffect_Prehab(int world, int type, string path)
	{
		Object pf = Resources.Load("s03_Complete/comp" + world + "_" + type.ToString("00"));
		if (pf == null)
		{
			return null;
		}
		GameObject go = Object.Instantiate(pf) as GameObject;
		compPaintAnime anm = go.GetComponent<compPaintAnime>();
		if (anm == null)
		{
			// An instance without the animation component is destroyed so it does not stay in the
			// scene.
			Object.Destroy(go);
			return null;
		}
		// The texture is null when the saved file is missing or unreadable.
		anm.Init(getImageToTexture2D(path), world, type);
		return anm;
	}

	/*計算-----------------------------*/
	public static int tryParse(string s, int def)
	{
		int v;
		return int.TryParse(s, out v) ? v : def;
	}

	// 0..n-1 をシャッフルした配列
	public static int[] getRandomNums(int n)
	{
		// A negative n gives an empty array.
		int[] a = new int[Mathf.Max(n, 0)];
		for (int i = 0; i < a.Length; i++)
		{
			a[i] = i;
		}
		for (int i = a.Length - 1; i > 0; i--)
		{
			// The integer overload excludes its upper bound, so j runs over 0 to i and every
			// position can swap with itself or an earlier one.
			int j = Random.Range(0, i + 1);
			int t = a[i];
			a[i] = a[j];
			a[j] = t;
		}
		return a;
	}

	// f..t の値に、ランダムな符号をつける
	public static float getPlusMinusRange(float f, float t)
	{
		float v = Random.Range(f, t);
		return (Random.Range(0, 2) == 0) ? v : -v;
	}

	// ベクトルの角度 (度, x軸から反時計回り)
	public static float getDegXY(Vector3 v)
	{
		// For example, (0, 1) gives 90 and (−1, 0) gives 180.
		return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
	}

	// なめらかに始まり終わる補間 (t は 0..1 に丸める)
	public static float myLerp3(float a, float b, float t)
	{
		t = Mathf.Clamp01(t);
		// This is smoothstep: t 0.25 maps to 0.15625, and t 0.5 maps to 0.5.
		return Mathf.Lerp(a, b, t * t * (3.0f - 2.0f * t));
	}

	public static void DebLineP(Vector3 p, float size, Color c)
	{
		// Draws a cross of two lines, each size long, centred on p.
		float h = size / 2.0f;
		Debug.DrawLine(p + new Vector3(-h, 0, 0), p + new Vector3(h, 0, 0), c);
		Debug.DrawLine(p + new Vector3(0, -h, 0), p + new Vector3(0, h, 0), c);
	}

	public static void DebLineP2(Vector3 a, Vector3 b, Color c)
	{
		Debug.DrawLine(a, b, c);
	}
}
