/*
 * Runs the play scene for the world number stored in AndroidInfo. If that world has no work items,
 * it returns to the choice scene. Otherwise it adds the matching world controller and sets up the
 * background, BGM and layout, then forwards pointer input to that controller. Each visit raises a
 * play counter kept in PlayerPrefs. Leaving goes through PushBack, which decides whether to show
 * an interstitial ad; ad callbacks and a timeout only set a flag, and the next Update fades back
 * to the choice scene.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System;
using System.Globalization;
using Valrelio.EduApp35;

public class s04_controller : MonoBehaviour {

	public Camera cam;
	public Canvas cnv;

	public RectTransform panelBody;
	public RectTransform panelAd;
	public Image parScreen;
	public Transform parObjs;
    public soundVoice sVoice;

    worldCtrlBase wCtrl;
    AndroidInfo.ScreenInfo scrInfo;

    mainSound snd;
    AudioSource asBgm;
    List<AndroidInfo.workObjs> workfiles;

    /// <summary>
    /// Set once leaving has started, and blocks any further back handling.
    /// </summary>
    bool isUpdateDisable = false;
    /// <summary>
    /// Set when the ad reports that it opened; the timeout forces the exit only while this is
    /// false.
    /// </summary>
    bool isLoadAdmob;
    /// <summary>
    /// A request to leave the scene, handled at the start of the next Update.
    /// </summary>
    bool isKickCloseInterstitial;

    void Awake() {
        Application.targetFrameRate = 60;
    }

    void Start() {
		int cw = AndroidInfo.getWorld();
        workfiles = AndroidInfo.getWorkCount(cw, true);
		if (workfiles.Count <= 0) {
            SceneManager.LoadScene(AndroidInfo.Scene_02Choice);
			return;
		}
		parScreen.sprite = AndroidInfo.getBackGroundImage(cw);
        int kw = AndroidInfo.Bgm_Play_Bugs;
		// Each world gets its own controller component on this object and a matching BGM key.
		switch (cw) {
		case 1:
			kw = AndroidInfo.Bgm_Play_Bugs;
			wCtrl = gameObject.AddComponent<worldCtrl01Bugs>();
			break;
		case 2:
			kw = AndroidInfo.Bgm_Play_Train;
			wCtrl = gameObject.AddComponent<worldCtrl02Train>();
			break;
		case 3:
			kw = AndroidInfo.Bgm_Play_Sea;
			wCtrl = gameObject.AddComponent<worldCtrl03Sea>();
			break;
		}
		AndroidInfo.getSeBgm(out snd, out asBgm, kw);
		scrInfo = AndroidInfo.makeScreenInfo(cam, cnv, snd);
		AndroidInfo.setBodyAdSize(panelBody, panelAd, scrInfo.cnvW, scrInfo.AdSize2);
        sVoice.Init();
		wCtrl.Init(scrInfo, workfiles, parObjs, cw, sVoice);

        // Counts scene visits; kickOpenInterstitial reads this count to hold back ads for the
        // first few plays.
        int HowManyGames = PlayerPrefs.GetInt("prefKeyHowManyGames", 0);
        PlayerPrefs.SetInt("prefKeyHowManyGames", ++HowManyGames);
        if(GameObject.Find("GAv4")) {
            GameObject.Find("GAv4").GetComponent<GoogleAnalyticsV4>().LogEvent("game", "transition", "Game", 1);
            GameObject.Find("GAv4").GetComponent<GoogleAnalyticsV4>().LogEvent("game", "game_world", cw.ToString(), 1);
        }
    }

    public void MDown(Vector3 v) {
		wCtrl.Down(v);
	}

	public void MDrag(Vector3 v) {
		wCtrl.Drag(v);
	}

	public void MOver(Vector3 v) {
		wCtrl.Over(v);
	}

	public void PushSound() {
		snd.PlaySoundSE(mainSound._SE_BUTTON);
	}
    public void PushBack()
    {
        // Stops later back-key and back-button handling so a second press cannot start a second ad
        // or scene load.
        if (isUpdateDisable)
        {
            return;
        }
        isUpdateDisable = true;
        asBgm.Stop();
        kickOpenInterstitial();
    }

    void Update() {
        // Checked before isUpdateDisable, so the exit still runs after leaving has blocked input.
        if (isKickCloseInterstitial) {
            CloseInterstitial();
            isKickCloseInterstitial = false;
        }
        if (isUpdateDisable) {
            return;
        }
		if (Application.platform == RuntimePlatform.Android) {
			// Only on Android are Home and Escape treated as the back button.
			if(Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape)) {
				PushBack();
			}
		}
    }

    /// <summary>
    /// Shows an ad only if the no-ads pack is not unlocked, more than 3 visits are counted and at
    /// least 75 seconds have passed since the last ad. Otherwise it leaves at once. A gap of an
    /// hour or more also resets Define.howManyCallAdmobInterstitial.
    /// </summary>
    public void kickOpenInterstitial()
    {
        if (PlayerPrefs.GetInt(Purchaser.kProductIDNoadsPack, 0) == Define.prefValueUnlockInt)
        {
            skipAd();
        }
        else
        {
            int HowManyGames = PlayerPrefs.GetInt("prefKeyHowManyGames", 0);
            if (HowManyGames > 3)
            {
                string lastInterstitialDate = PlayerPrefs.GetString("prefKeyLastInterstitialDate", string.Empty);
                MyDebug.Log("lastInterstitialDate:" + lastInterstitialDate);
                if (lastInterstitialDate == string.Empty)
                {
                    callAd();
                }
                else
                {
                    DateTime lastDate;
                    // If the stored text fails to parse, lastDate is DateTime.MinValue, so the gap
                    // is huge and an ad is shown.
                    DateTime.TryParseExact(lastInterstitialDate, Define.dateFormat, null, DateTimeStyles.None, out lastDate);
                    if ((DateTime.UtcNow - lastDate).TotalSeconds >= 75d)
                    {
                        if ((DateTime.UtcNow - lastDate).TotalSeconds >= 3600d)
                        {
                            Define.howManyCallAdmobInterstitial = 0;
                        }
                        callAd();
                    }
                    else
                    {
                        skipAd();
                    }
                }
            }
            else
            {
                skipAd();
            }
        }
    }

    void callAd()
    {
        Define.howManyCallAdmobInterstitial++;
        if (GameObject.Find("GAv4"))
        {
            GameObject.Find("GAv4").GetComponent<GoogleAnalyticsV4>().LogEvent("ad", "admob_inter", "admob_inter", 1);
        }
        // Leaves the scene after 8 seconds unless the ad has opened by then.
        StartCoroutine(WaitTimeOut(8f));
        // Stamped before the ad is shown, so the 75 second gap counts from this request.
        PlayerPrefs.SetString("prefKeyLastInterstitialDate", DateTime.UtcNow.ToString(Define.dateFormat));
        PlayerPrefs.Save();
        if (GameObject.Find("GoogleMobileAdsManager"))
        {
            GameObject.Find("GoogleMobileAdsManager").GetComponent<GoogleMobileAdsManager>().ShowInterstitial();
        }
    }

    void skipAd()
    {
        kickCloseInterstitial();
    }

    IEnumerator WaitTimeOut(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (!isLoadAdmob)
        {
            MyDebug.Log("WaitTimeOut");
            kickCloseInterstitial();
        }
    }

    public void AdmobInterstitialOpened()
    {
        MyDebug.Log("s04_controller AdmobInterstitialOpened");
        isLoadAdmob = true;
    }

    public void AdmobInterstitialFailed()
    {
        MyDebug.Log("s04_controller AdmobInterstitialFailed");
        kickCloseInterstitial();
    }

    public void AdmobInterstitialClosed()
    {
        MyDebug.Log("s04_controller AdmobInterstitialClosed");
        kickCloseInterstitial();
    }

    /// <summary>
    /// Only sets the flag, so callbacks and the timeout share one exit path in Update.
    /// </summary>
    void kickCloseInterstitial()
    {
        isKickCloseInterstitial = true;
    }

    void CloseInterstitial() {
		MyDebug.Log("CloseInterstitial");
		isLoadAdmob = false;
        FadeManager.Instance.LoadLevel(AndroidInfo.Scene_02Choice, 0.6f);
	}
}
