/*
 * Runs a catalog scene of five sliding windows. The user picks a world, browses and sorts its
 * saved works, views one work to change its check mark or star rating or delete it, and finally
 * picks a picture and a painting style before the paint scene loads. Every window change goes
 * through scrollWin, which starts a white flash. Update fades the flash in and out over scrollTime
 * and swaps the visible window at its peak, and PushBack does nothing while the flash runs. Detail
 * edits stay in fields and are written through AndroidInfo only when the detail window closes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;

public class s02_controller : MonoBehaviour
{
    /// <summary>
    /// Indexes into windows. gamenNo holds the window that is currently shown.
    /// </summary>
    const int _Gamen_World = 0;
    const int _Gamen_Works = 1;
    const int _Gamen_Detail = 2;
    const int _Gamen_Type = 3;
    const int _Gamen_Nurikata = 4; 

    public Camera cam;
    public Canvas cnv;
    public RectTransform panelAd;
    public RectTransform[] windows;
    public Image imgFlash;
    public GridLayoutGroup[] grids;
    public GameObject prehabList1Item;
    public GameObject prehabList2Item;
    public Sprite[] imgCheckOnLists;
    public GameObject winSort;
    public GameObject[] btnSorts;
    public GameObject imgSortCheck;
    public Image imgDetail;
    public Image[] imgDetailStar;
    public RectTransform panelStar;
    public GameObject[] goDetailCheck;
    public Sprite[] spDetailStar;
    public GameObject winDetailDelete;
    public float scrollTime;
    AndroidInfo.ScreenInfo scrInfo;
    mainSound snd;
    int cWorld;
    int cType;
    int gamenNo;
    bool isScroll;
    /// <summary>
    /// Sort mode. It also indexes btnSorts for placing the check mark.
    /// </summary>
    int sortCheck;
    /// <summary>
    /// Saved works of the current world. Each entry keeps its list button in g, so reordering the
    /// list can reorder the grid.
    /// </summary>
    List<AndroidInfo.workObjs> workfiles;
    Color colFlashF;
    Color colFlashT;
    float tmFlash;
    /// <summary>
    /// Window to show when the running flash reaches its midpoint.
    /// </summary>
    int nextGamenNo;
    GameObject touchEffect;
    /// <summary>
    /// Values captured when the sort window or the detail window opens. They are compared on close
    /// to skip resorting or saving when nothing changed.
    /// </summary>
    int sortCheckBk;
    int detail_No;
    string detail_fname;
    bool detailCheck;
    bool detailCheckBk;
    int detailStar;
    int detailStarBk;
    /// <summary>
    /// Set once the title scene starts loading, which stops Update from handling keys and the
    /// flash.
    /// </summary>
    bool isUpdateDisable;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }
    // Use this for initialization
    void Start()
    {
        AudioSource dummy;
        // Only the sound-effect player is kept; the second output is discarded.
        AndroidInfo.getSeBgm(out snd, out dummy, AndroidInfo.Bgm_Choice);

        touchEffect = AndroidInfo.getTapEffect();
        scrInfo = AndroidInfo.makeScreenInfo(cam, cnv, snd);

        for (int i = 0; i < windows.Length; i++)
        {
            // Each window is fitted against the ad panel, using the canvas width from the screen
            // info.
            AndroidInfo.setBodyAdSize(windows[i], panelAd, scrInfo.cnvW, scrInfo.AdSize2);
        }
        gamenNo = _Gamen_World;
        setWindowPosition(gamenNo);
        sortCheck = AndroidInfo.getCatalogSort();
        // Moves the check mark under the button of the stored sort mode. Passing false keeps its
        // local layout instead of its world position.
        imgSortCheck.transform.SetParent(btnSorts[sortCheck].transform, false);
        imgFlash.gameObject.SetActive(false);
        // The flash runs from transparent white to opaque white.
        colFlashF = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        colFlashT = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        workfiles = new List<AndroidInfo.workObjs>();
        isScroll = false;

        kickOpenPleaseDialog();
    }
    /// <summary>
    /// Only window p is placed at the origin and made active. Every other window i is parked to the
    /// right at cnvW·(i+1) and hidden; for example, with cnvW 720 window 2 sits at x 2160. Both
    /// pop-ups are closed on every switch.
    /// </summary>
    void setWindowPosition(int p)
    {
        for (int i = 0; i < windows.Length; i++)
        {
            if (i == p)
            {
                windows[i].anchoredPosition = Vector2.zero;
                windows[i].gameObject.SetActive(true);
            }
            else
            {
                windows[i].anchoredPosition = new Vector2(scrInfo.cnvW * (i + 1), 0.0f);
                windows[i].gameObject.SetActive(false);
            }
        }
        winDetailDelete.SetActive(false);
        winSort.SetActive(false);
    }
    public void PushSound()
    {
        snd.PlaySoundSE(mainSound._SE_BUTTON);
    }
    /// <summary>
    /// Each window's back leads to its parent. On the works and detail windows an open pop-up is
    /// closed first, without leaving the window.
    /// </summary>
    public void PushBack()
    {
        if (isScroll)
        {
            return;
        }
        switch (gamenNo)
        {
            case _Gamen_World:      //worldのバックボタン==titleへ戻る
                FadeManager.Instance.LoadLevel(AndroidInfo.Scene_01Title, 0.6f);
                isUpdateDisable = true;
                break;
            case _Gamen_Works:      //作品リストのバックボタン==worldへ戻る
                if (winSort.activeSelf)
                {
                    PushSortWinClose();
                }
                else
                {
                    scrollWin(_Gamen_World);
                }
                break;
            case _Gamen_Detail:     //作品詳細のバックボタン==作品リストへ戻る
                if (winDetailDelete.activeSelf)
                {
                    winDetailDelete.SetActive(false);
                }
                else
                {
                    // Going back from the detail window saves any change to the check mark or star
                    // rating before returning.
                    detailClose(false);
                    scrollWin(_Gamen_Works);
                }
                break;
            case _Gamen_Type:       //型選択のバックボタン==作品リストへ戻る
                // With no saved works, the type list was reached straight from the world window,
                // so back returns there.
                scrollWin((workfiles.Count == 0) ? _Gamen_World : _Gamen_Works);
                break;
            case _Gamen_Nurikata:   //型のバックボタン==型選択へ戻る。
                scrollWin(_Gamen_Type);
                break;
        }
    }
    public void PushWorld(string w)
    {
        if (gamenNo != _Gamen_World)
        {
            return;
        }
        cWorld = AndroidInfo.tryParse(w, 1);
        workfiles = AndroidInfo.getWorkCount(cWorld, false);
        // A world without saved works skips the works list and goes directly to picking a picture.
        if (workfiles.Count == 0)
        {
            makeWinTypeList();
            scrollWin(_Gamen_Type);
        }
        else
        {
            makeWinWorkList();
            scrollWin(_Gamen_Works);
        }
    }
    public void PushPaint()
    {
        makeWinTypeList();
        scrollWin(_Gamen_Type);
    }
    public void PushPlay()
    {
        AndroidInfo.setWorld(cWorld);
        FadeManager.Instance.LoadLevel(AndroidInfo.Scene_04Play, 0.6f);
    }
    public void PushSort()
    {
        sortCheckBk = sortCheck;
        winSort.SetActive(true);
    }
    public void PushSortWinClose()
    {
        winSort.SetActive(false);
        // The list is resorted only if the mode differs from the one saved by PushSort.
        if (sortCheckBk != sortCheck)
        {
            mySort();
        }
    }
    /// <summary>
    /// Out-of-range values are ignored. A valid mode is stored and marked at once, but the list is
    /// resorted when the window closes.
    /// </summary>
    public void PushSortBtn(string n)
    {
        int na = AndroidInfo.tryParse(n, 0);
        if (na < 0 || na >= btnSorts.Length)
        {
            return;
        }
        sortCheck = na;
        AndroidInfo.setCatalogSort(sortCheck);
        imgSortCheck.transform.SetParent(btnSorts[sortCheck].transform, false);
    }
    /// <summary>
    /// Works are found by their no field rather than their list position, because sorting reorders
    /// workfiles.
    /// </summary>
    public void PushWork(string w)
    {
        int wn = AndroidInfo.tryParse(w, 0);
        for (int i = 0; i < workfiles.Count; i++)
        {
            if (workfiles[i].no == wn)
            {
                makeDetail(workfiles[i]);
                scrollWin(_Gamen_Detail);
                break;
            }
        }
    }
    /// <summary>
    /// Toggles a work's check mark straight from the list. The file name returned by setDetailInfo
    /// replaces the stored one, so later saves and deletes use it.
    /// </summary>
    public void PushCheckOnList(string w)
    {
        int wn = AndroidInfo.tryParse(w, 0);
        for (int i = 0; i < workfiles.Count; i++)
        {
            if (workfiles[i].no == wn)
            {
                bool fIsUse = !workfiles[i].isUse;
                string fname = AndroidInfo.setDetailInfo(workfiles[i].fileName, fIsUse, workfiles[i].star);
                workfiles[i].fileName = fname;
                workfiles[i].isUse = fIsUse;
                setCheckBox(workfiles[i]);
                break;
            }
        }
    }
    /// <summary>
    /// Only the working value changes here. The result is saved when the detail window closes.
    /// </summary>
    public void PushCheck()
    {
        detailCheck = !detailCheck;
        setDetailCheckStar();
    }
    /// <summary>
    /// Pressing and dragging both set the rating from the pointer's x.
    /// </summary>
    public void StarDown(Vector2 v)
    {
        touchStar(v.x);
    }
    public void StarDrag(Vector2 v)
    {
        touchStar(v.x);
    }
    public void StarOver(Vector2 v)
    {
    }
    public void PushDetailDeleteWin()
    {
        winDetailDelete.SetActive(true);
    }
    public void PushDetailDeleteWinClose()
    {
        winDetailDelete.SetActive(false);
    }
    /// <summary>
    /// Confirming the delete hides the work's list item, removes its file, and returns to the works
    /// list.
    /// </summary>
    public void PushDetailDeleteYes()
    {
        winDetailDelete.SetActive(false);
        detailClose(true);
        scrollWin(_Gamen_Works);
    }
    public void PushDetailDeleteNo()
    {
        winDetailDelete.SetActive(false);
    }
    public void PushType(string t)
    {
        cType = AndroidInfo.tryParse(t, 0);
        scrollWin(_Gamen_Nurikata);
    }
    public void PushNurikata(string n)
    {
        AndroidInfo.setWorld(cWorld);
        AndroidInfo.setType(cType);
        AndroidInfo.setNurieType(AndroidInfo.tryParse(n, 0));
        FadeManager.Instance.LoadLevel(AndroidInfo.Scene_03Paint, 0.6f);
    }
    /// <summary>
    /// Only records the target window and restarts the flash from 0. Update performs the actual
    /// switch.
    /// </summary>
    void scrollWin(int no)
    {
        nextGamenNo = no;
        tmFlash = 0.0f;
        imgFlash.color = Color.Lerp(colFlashF, colFlashT, tmFlash);
        imgFlash.gameObject.SetActive(true);
        isScroll = true;
    }
    /// <summary>
    /// Rebuilds the works grid. Old items are destroyed and the list is sorted. One button is
    /// created per work, with args set to the work number that PushWork and PushCheckOnList look
    /// up. Each button object is stored in g before setCheckBox and mySort2 use it.
    /// </summary>
    void makeWinWorkList()
    {
        foreach (Transform tr1 in grids[0].transform)
        {
            Destroy(tr1.gameObject);
        }
        Resources.UnloadUnusedAssets();
        mySort1();
        for (int i = 0; i < workfiles.Count; i++)
        {
            GameObject go = Instantiate(prehabList1Item, grids[0].transform, false);
            workfiles[i].g = go;
            PushButtonCustomList push1 = go.GetComponent<PushButtonCustomList>();
            push1.args = workfiles[i].no.ToString();
            push1.go = gameObject;
            Transform tr = go.transform.Find("Image");
            if (tr != null)
            {
                Image im = tr.GetComponent<Image>();
                if (im != null)
                {
                    ImageLoadOnEnable im1 = im.gameObject.AddComponent<ImageLoadOnEnable>();
                    // Thumbnail loading is handed to ImageLoadOnEnable, with the item index and
                    // the work's file name.
                    im1.Init(i, workfiles[i].fileName, 0.1f);
                }
            }
            setCheckBox(workfiles[i]);
        }
        mySort2();
    }
    /// <summary>
    /// Rebuilds the picture grid for the current world from getPictureInfo. Each button's args is
    /// the picture number, and each thumbnail loads from that picture's path.
    /// </summary>
    void makeWinTypeList()
    {
        foreach (Transform tr1 in grids[1].transform)
        {
            Destroy(tr1.gameObject);
        }
        Resources.UnloadUnusedAssets();
        List<AndroidInfo.pictureInfo> pictures = AndroidInfo.getPictureInfo(cWorld);
        for (int i = 0; i < pictures.Count; i++)
        {
            GameObject go = Instantiate(prehabList2Item, grids[1].transform, false);
            PushButtonCustomList push1 = go.GetComponent<PushButtonCustomList>();
            push1.args = pictures[i].no.ToString();
            push1.go = gameObject;
            Transform tr = go.transform.Find("Image");
            if (tr != null)
            {
                Image im = tr.GetComponent<Image>();
                if (im != null)
                {
                    ImageLoadOnEnableFromResource im1 = im.gameObject.AddComponent<ImageLoadOnEnableFromResource>();
                    im1.Init(i, pictures[i].fpath, 0.1f);
                }
            }
        }
    }
    /// <summary>
    /// Points the item's ImgCheck button at this controller with the work number. It shows sprite 0
    /// when the work is checked and sprite 1 when it is not.
    /// </summary>
    void setCheckBox(AndroidInfo.workObjs wk)
    {
        Transform tr = wk.g.transform.Find("ImgCheck");
        if (tr != null)
        {
            pushButtonCustom push1 = tr.GetComponent<pushButtonCustom>();
            if (push1 != null)
            {
                push1.args = wk.no.ToString();
                push1.go = gameObject;
            }
            Image im = tr.GetComponent<Image>();
            if (im != null)
            {
                im.sprite = wk.isUse ? imgCheckOnLists[0] : imgCheckOnLists[1];
            }
        }

    }

    void mySort()
    {
        mySort1();
        mySort2();
    }
    /// <summary>
    /// Comparing b against a gives descending order; for example, num 3 and 7 sort as 7, 3. Mode 1
    /// puts more stars first, and mode 2 puts lower type first. Ties in both fall back to
    /// descending num.
    /// </summary>
    void mySort1()
    {
        switch (sortCheck)
        {
            case 0:
                workfiles.Sort((a, b) => { return b.num - a.num; });
                break;
            case 1:
                workfiles.Sort((a, b) =>
                {
                    int xx = b.star - a.star;
                    return xx != 0 ? xx : b.num - a.num;
                }
                );
                break;
            case 2:
                workfiles.Sort(delegate (AndroidInfo.workObjs a, AndroidInfo.workObjs b)
                {
                    int xx = a.type - b.type;
                    return xx != 0 ? xx : b.num - a.num;
                }
                );
                break;
        }
    }
    /// <summary>
    /// Applies the list order to the grid, so item i becomes child i.
    /// </summary>
    void mySort2()
    {
        for (int i = 0; i < workfiles.Count; i++)
        {
            workfiles[i].g.transform.SetSiblingIndex(i);
        }
    }

    /// <summary>
    /// Loads the detail image and copies check and star into both the working fields and the
    /// backups, so detailClose can tell whether anything changed.
    /// </summary>
    void makeDetail(AndroidInfo.workObjs wobj)
    {
        detail_No = wobj.no;
        detail_fname = wobj.fileName;
        AndroidInfo.getImageToSprite(imgDetail, AndroidInfo.changeDetailImage(detail_fname));
        detailCheckBk = detailCheck = wobj.isUse;
        detailStarBk = detailStar = wobj.star;
        setDetailCheckStar();
    }
    /// <summary>
    /// goDetailCheck[0] shows the checked state and [1] the unchecked one. Star k shows sprite 0
    /// when detailStar is at least k and sprite 1 otherwise.
    /// </summary>
    void setDetailCheckStar()
    {
        if (detailCheck)
        {
            goDetailCheck[0].SetActive(true);
            goDetailCheck[1].SetActive(false);
        }
        else
        {
            goDetailCheck[0].SetActive(false);
            goDetailCheck[1].SetActive(true);
        }
        imgDetailStar[0].sprite = (detailStar >= 1) ? spDetailStar[0] : spDetailStar[1];
        imgDetailStar[1].sprite = (detailStar >= 2) ? spDetailStar[0] : spDetailStar[1];
        imgDetailStar[2].sprite = (detailStar >= 3) ? spDetailStar[0] : spDetailStar[1];
    }
    /// <summary>
    /// The code treats x as measured from the star panel's center. Adding half the width gives a
    /// fraction from 0 to 1 across the panel, and touches outside it are ignored. For example, with
    /// width 400 and x -100 the fraction is 100/400 = 0.25, which falls between 0.14529 and
    /// 0.35471, so the rating becomes 1.
    /// </summary>
    void touchStar(float x)
    {
        x += panelStar.sizeDelta.x / 2.0f;
        float f = x / panelStar.sizeDelta.x;
        if (f < 0.0f || f > 1.0f)
        {
            return;
        }
        if (f <= 0.14529f)
        {
            detailStar = 0;
        }
        else if (f <= 0.35471f)
        {
            detailStar = 1;
        }
        else if (f <= 0.7094f)
        {
            detailStar = 2;
        }
        else
        {
            detailStar = 3;
        }
        setDetailCheckStar();
    }
    /// <summary>
    /// With isRemove, the list item whose args equals detail_No is hidden rather than destroyed,
    /// and the work's file is removed.
    /// </summary>
    void detailClose(bool isRemove)
    {
        if (isRemove)
        {
            foreach (Transform tr1 in grids[0].transform)
            {
                PushButtonCustomList push1 = tr1.gameObject.GetComponent<PushButtonCustomList>();
                if (push1 != null)
                {
                    if (push1.args == detail_No.ToString())
                    {
                        tr1.gameObject.SetActive(false);
                    }
                }
            }
            AndroidInfo.removeFile(detail_fname);
        }
        else
        {
            // Nothing is written if check and star match the values captured on open. Otherwise
            // the new file name, star and check go into the matching entry, its check box is
            // refreshed, and the list is resorted because stars can change the order.
            if (detailCheck != detailCheckBk || detailStar != detailStarBk)
            {
                string fname = AndroidInfo.setDetailInfo(detail_fname, detailCheck, detailStar);
                for (int i = 0; i < workfiles.Count; i++)
                {
                    if (workfiles[i].no == detail_No)
                    {
                        workfiles[i].fileName = fname;
                        workfiles[i].star = detailStar;
                        workfiles[i].isUse = detailCheck;
                        setCheckBox(workfiles[i]);
                        mySort();
                        break;
                    }
                }
            }
        }
    }

    void Update()
    {
        if (isUpdateDisable)
        {
            return;
        }
        // The tap effect is handled every frame, not only during scrolling.
        scrInfo.tapEffect(touchEffect);
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android, the Home and Escape keys act as the back button.
            if (Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape))
            {
                PushBack();
            }
        }
        if (isScroll)
        {
            // tmFlash goes from 0 to 1 over scrollTime, and the alpha is sin(π·t), which is full
            // white at 0.5. The window is swapped at that point, so the change happens under the
            // opaque flash. For example, with scrollTime 0.4 the swap comes after 0.2 s.
            tmFlash += Time.deltaTime / scrollTime;
            imgFlash.color = Color.Lerp(colFlashF, colFlashT, Mathf.Sin(Mathf.PI * tmFlash));
            if (tmFlash >= 0.5f)
            {
                // This check keeps setWindowPosition from running again on every frame of the
                // second half.
                if (gamenNo != nextGamenNo)
                {
                    gamenNo = nextGamenNo;
                    setWindowPosition(gamenNo);
                }
            }
            if (tmFlash >= 1.0f)
            {
                imgFlash.gameObject.SetActive(false);
                isScroll = false;
            }
        }
    }

    /// <summary>
    /// Shows the platform's please dialog only while the never flag is 0 and at least two games
    /// have been recorded. The first time, it stores the current UTC time and shows the dialog.
    /// After that, it shows again only when at least getPleaseRateInterval minutes have passed
    /// since the stored time, which is then updated.
    /// </summary>
    void kickOpenPleaseDialog()
    {
        if (PlayerPrefs.GetInt("prefKeyPleaseNever", 0) == 0)
        {
            int howManyGames = PlayerPrefs.GetInt("prefKeyHowManyGames", 0);
            Valrelio.EduApp35.MyDebug.Log("howManyGames:" + howManyGames);
            if (howManyGames >= 2)
            {
                string lastPleaseDate = PlayerPrefs.GetString("prefKeyLastPleaseDate", string.Empty);
                Valrelio.EduApp35.MyDebug.Log("lastPleaseDate:" + lastPleaseDate);
                if (lastPleaseDate == string.Empty)
                {
                    PlayerPrefs.SetString("prefKeyLastPleaseDate", System.DateTime.UtcNow.ToString(Valrelio.EduApp35.Define.dateFormat));
                    PlayerPrefs.Save();

                    Valrelio.EduApp35.MyDebug.Log("KickPleaseDialog");
                    PlatformUtility.KickPleaseDialog();
                }
                else
                {
                    DateTime dt;
                    // If parsing fails, dt is left as DateTime.MinValue, so the interval test
                    // passes and the dialog shows.
                    DateTime.TryParseExact(lastPleaseDate, Valrelio.EduApp35.Define.dateFormat, null, System.Globalization.DateTimeStyles.None, out dt);

                    if ((DateTime.UtcNow - dt).TotalMinutes >= PlatformUtility.getPleaseRateInterval())
                    {
                        PlayerPrefs.SetString("prefKeyLastPleaseDate", System.DateTime.UtcNow.ToString(Valrelio.EduApp35.Define.dateFormat));
                        PlayerPrefs.Save();

                        Valrelio.EduApp35.MyDebug.Log("KickPleaseDialog");
                        PlatformUtility.KickPleaseDialog();
                    }
                }
            }
        }
    }
}
