/*
 * Runs the title screen: Start reads the stored sound and music settings into the sound object and
 * sliders, sizes the body and ad panels, creates shared helper objects from Resources when none
 * exist, and picks which mark button to show from the no-ads unlock value. Update drives the tap
 * effect and, once isMovieEnd is set, shows the banner unless unlocked, starts loading the choice
 * scene and stops itself; before that the Android back key closes sub-windows one by one or quits.
 * The purchase and restore requests set isPurchasing or isRestoring, which afterSuccess and
 * OnBuyFailure read to fill the shared confirmation window.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using Valrelio.EduApp35;

public class s01_controller : MonoBehaviour {

	public Camera cam;
	public Canvas cnv;

	public RectTransform panelBody;
	public RectTransform panelAd;

	public GameObject winSetting;
	public GameObject winCredit;

	public moveAnim sldSE;
	public moveAnim sldBGM;

	mainSound snd;
	AudioSource asBgm;

	int isBgm;
	int isSound;

	AndroidInfo.ScreenInfo scrInfo;
	GameObject touchEffect;

	public GameObject btnShop;
	public GameObject btnMonoMark;
	public GameObject btnValrelioForNoAds;
	public GameObject winShop;

	public GameObject winShopConfirm;

	bool isPurchasing;
	bool isRestoring;
	/// <summary>
	/// Lets LockToUnLock act only on its first call.
	/// </summary>
	int callLockToUnLockCount;

	/// <summary>
	/// Set once the scene load or quit has begun; Update then returns at once, so neither happens
	/// twice.
	/// </summary>
	bool isUpdateDisable;


	void Awake()
	{
		Application.targetFrameRate = 60;
	}

	void Start () {
		// Fills snd and asBgm through out parameters; makeScreenInfo and setSound below need snd,
		// so this must come first.
		AndroidInfo.getSeBgm(out snd, out asBgm, AndroidInfo.Bgm_Title);

		touchEffect = AndroidInfo.getTapEffect ();
		scrInfo = AndroidInfo.makeScreenInfo (cam, cnv, snd);

		// Uses the canvas width and ad size from scrInfo, so it has to follow makeScreenInfo.
		AndroidInfo.setBodyAdSize(panelBody, panelAd, scrInfo.cnvW, scrInfo.AdSize2);

		isSound = AndroidInfo.getSe ();
		snd.setSound(isSound);
		isBgm = AndroidInfo.getBgm ();

		// Settings are kept as ints; isOn turns each into the bool the slider takes.
		sldSE.Init (AndroidInfo.isOn (isSound));
		sldBGM.Init (AndroidInfo.isOn (isBgm));

		winSetting.SetActive (false);
		winCredit.SetActive (false);
		winShop.SetActive (false);

		GameObject go;

		// Each helper is renamed after Instantiate, which would otherwise add "(Clone)", so this
		// name check and later GameObject.Find lookups see it and revisiting the scene does not
		// create a second copy.
		if (GameObject.Find ("ValrelioAccessLogger") == null)
		{
			go = Instantiate (Resources.Load ("ValrelioAccessLogger"), Vector3.zero, Quaternion.identity) as GameObject;
			go.name = "ValrelioAccessLogger";
		}

		// Admob
		if (GameObject.Find ("GoogleMobileAdsManager") == null)
		{
			go = Instantiate (Resources.Load ("GoogleMobileAdsManager"), Vector3.zero, Quaternion.identity) as GameObject;
			go.name = "GoogleMobileAdsManager";
		}

		// GA
		if (GameObject.Find ("GAv4") == null)
		{
			go = Instantiate (Resources.Load ("GAv4"), Vector3.zero, Quaternion.identity) as GameObject;
			go.name = "GAv4";
		}

		if (GameObject.Find ("PleaseListener") == null)
		{
			go = Instantiate (Resources.Load ("PleaseListener"), Vector3.zero, Quaternion.identity) as GameObject;
			go.name = "PleaseListener";
		}

		if (GameObject.Find ("Purchaser") == null)
		{
			go = Instantiate (Resources.Load ("Purchaser"), Vector3.zero, Quaternion.identity) as GameObject;
			go.name = "Purchaser";
		}
		else {
			// When the Purchaser already exists and reports it is initialized, the shop button is
			// shown here; otherwise OnIAPReady is the path to showShopBtn.
			if (GameObject.Find ("Purchaser").GetComponent<Valrelio.EduApp35.Purchaser> ().IsInitialized ()) {
				this.showShopBtn ();
			}
		}

		// The product ID is the PlayerPrefs key; a stored value equal to prefValueUnlockInt counts
		// as unlocked, and the default 0 as locked.
		if (PlayerPrefs.GetInt (Valrelio.EduApp35.Purchaser.kProductIDNoadsPack, 0) == Valrelio.EduApp35.Define.prefValueUnlockInt) {
			btnMonoMark.SetActive (false);
			btnValrelioForNoAds.SetActive (true);
		} else {
			btnMonoMark.SetActive (true);
			btnValrelioForNoAds.SetActive (false);
		}

	}


	public void PushSound() {
		snd.PlaySoundSE (mainSound._SE_BUTTON);
	}

	public void PushSetting() {
		winSetting.SetActive (true);
	}

	public void PushSettingWinClose() {
		winSetting.SetActive (false);
	}


	string movieFile = "intromovie.mp4";
	string movieFileEn = "intromovie_en.mp4";
	bool isMovieEnd;

	public void PushMovie() {
		// The banner is hidden before the movie; Update shows it again after isMovieEnd unless
		// unlocked.
		if (GameObject.Find ("GoogleMobileAdsManager") != null)
		{
			GameObject.Find ("GoogleMobileAdsManager").GetComponent<Valrelio.EduApp35.GoogleMobileAdsManager> ().HideBanner ();
		}
		if (AndroidInfo.isJapanLang ()) {
			Handheld.PlayFullScreenMovie (movieFile, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
		} else {
			Handheld.PlayFullScreenMovie (movieFileEn, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
		}
	}

	public void PushCredit() {
		winCredit.SetActive (true);
	}
	public void PushCreditWinClose() {
		winCredit.SetActive (false);
	}

	/// <summary>
	/// Closes one window per call, credit before setting, then the purchase confirmation before
	/// the shop. True means the back key was used up and must not quit.
	/// </summary>
	public bool closeSubWin() {
		if (winCredit.activeSelf) {
			winCredit.SetActive (false);
			return true;
		} else if (winSetting.activeSelf) {
			winSetting.SetActive (false);
			return true;
		} else if (winShopConfirm.activeSelf) {
			// The confirmation window sits above the shop, so it is closed first, and through
			// actionConfirmOK so its items are reset too.
			actionConfirmOK ();
			return true;
		} else if (winShop.activeSelf) {
			winShop.SetActive (false);
			return true;
		}
		// False lets Update go on to quit.
		return false;
	}

	public void PushSE() {
		// PushSound runs after setSound, so the click uses the new setting.
		isSound = AndroidInfo.reverseVal (isSound);
		AndroidInfo.setSe (isSound);
		snd.setSound(isSound);
		PushSound ();
		sldSE.Set (AndroidInfo.isOn(isSound));
	}

	public void PushBGM() {
		
		isBgm = AndroidInfo.reverseVal (isBgm);
		// Pause keeps the playback position, so turning music back on resumes rather than
		// restarts.
		if (AndroidInfo.isOn (isBgm)) {
			asBgm.Play();
		} else {
			asBgm.Pause ();
		}
		AndroidInfo.setBgm (isBgm);
		AndroidInfo.setBgmVolume (asBgm, isBgm);
		PushSound ();
		sldBGM.Set (AndroidInfo.isOn(isBgm));
	}

	public void PushRecomend() {
		PlatformUtility.KickMoreApps ();
	}

	public void PushStart() {
		// The movie plays only on the first start, and setFirstPlay is written before it; later
		// starts go straight to the scene change.
		if (AndroidInfo.isFirstPlay ()) {
			AndroidInfo.setFirstPlay ();
			// Started by name, so the string must match the PlayMovie method.
			StartCoroutine ("PlayMovie");
		} else {
			isMovieEnd = true;
		}
	}

	IEnumerator PlayMovie () {
		PushMovie ();

		// The short wait lets frames pass after the movie call before Update acts on isMovieEnd.
		yield return new WaitForSeconds (0.1f);

		isMovieEnd = true;
	}

	// Update is called once per frame
	void Update () {

		if (isUpdateDisable) {
			return;
		}

		// Runs every frame until isUpdateDisable is set.
		scrInfo.tapEffect (touchEffect);

		if (isMovieEnd) {

			if (PlayerPrefs.GetInt (Valrelio.EduApp35.Purchaser.kProductIDNoadsPack, 0) != Valrelio.EduApp35.Define.prefValueUnlockInt) {
				if (GameObject.Find ("GoogleMobileAdsManager") != null)
				{
					GameObject.Find ("GoogleMobileAdsManager").GetComponent<Valrelio.EduApp35.GoogleMobileAdsManager> ().ShowBanner ();
				}
			}

			FadeManager.Instance.LoadLevel(AndroidInfo.Scene_02Choice, 0.6f);
			isUpdateDisable = true;
		} else {			
			if (Application.platform == RuntimePlatform.Android) {
				// Each press closes one sub-window through closeSubWin; only with none open does
				// the app quit.
				if (Input.GetKeyDown (KeyCode.Home) || Input.GetKeyDown (KeyCode.Escape)) {

					if (closeSubWin ()) {
						return;
					}

					isUpdateDisable = true;
					Application.Quit ();
				}
			}
		}
	}

	public void PushShop() {
		winShop.SetActive (true);
		// The price is read from the Purchaser each time the shop opens and added to a Japanese or
		// English label.
		string price = GameObject.Find("Purchaser").GetComponent<Valrelio.EduApp35.Purchaser> ().GetPrice (Valrelio.EduApp35.Purchaser.kProductIDNoadsPack);

		if (AndroidInfo.isJapanLang ()) {
			winShop.transform.Find ("PanelWin/BtnBuy/Text").GetComponent<Text> ().text = "「広告なし」を購入 " + price;
		} else {
			winShop.transform.Find ("PanelWin/BtnBuy/Text").GetComponent<Text> ().text = "Purchase \"Ad-free\" " + price;
		}
	}

	public void PushShopWinClose() {
		winShop.SetActive (false);
	}

	public void purchaseNoAdsPack() {
		purchaseAddPack (Valrelio.EduApp35.Purchaser.kProductIDNoadsPack);
	}

	void purchaseAddPack(string addpack_id) {
		// Read by afterSuccess to show the success text; cleared there or in OnBuyFailure.
		isPurchasing = true;
		GameObject.Find ("Purchaser").GetComponent<Valrelio.EduApp35.Purchaser> ().BuyProductID(addpack_id);
	}

	public void actionRestoreForIOS() {
		isRestoring =  true;
		GameObject.Find ("Purchaser").GetComponent<Valrelio.EduApp35.Purchaser> ().actionRestorePurchases ();
	}

	public void OnIAPReady() {

		showShopBtn ();
	}

	void showShopBtn() {
		if (PlayerPrefs.GetInt (Valrelio.EduApp35.Purchaser.kProductIDNoadsPack, 0) != Valrelio.EduApp35.Define.prefValueUnlockInt) {
			btnShop.SetActive (true);
		}
	}

	/// <summary>
	/// Only the first call does anything; if it comes within 10 seconds of app start (Time.time),
	/// the next afterSuccess is treated as a restore, with its text and a forced reboot button.
	/// </summary>
	public void LockToUnLock() {
		if (callLockToUnLockCount > 0) {
			return;
		}
		callLockToUnLockCount++;

		if (Time.time < 10) {
			isRestoring = true;
		}
	}

	public void OnBuyNoadsPackSuccess() {
		afterSuccess (true);
	}

	void resetWinShopConfirmItems() {
		winShopConfirm.transform.Find ("TextSuccess").gameObject.SetActive (false);
		winShopConfirm.transform.Find ("TextFailure").gameObject.SetActive (false);
		winShopConfirm.transform.Find ("TextRetore").gameObject.SetActive (false);
		winShopConfirm.transform.Find ("TextReboot").gameObject.SetActive (false);
		winShopConfirm.transform.Find ("BtnOkForReboot").gameObject.SetActive (false);
		winShopConfirm.transform.Find ("BtnOk").gameObject.SetActive (false);
		winShopConfirm.transform.Find ("BtnReboot").gameObject.SetActive (false);
	}

	/// <summary>
	/// Purchase is checked before restore: with isPurchasing set and needReboot true, the window
	/// shows TextSuccess and BtnOkForReboot, and isRestoring stays as it was. If neither flag is
	/// set, the window is not activated, though one OK button inside it is still turned on.
	/// </summary>
	public void afterSuccess(bool needReboot) {

		resetWinShopConfirmItems ();

		if (isPurchasing) {
			winShopConfirm.SetActive (true);
			winShopConfirm.transform.Find ("TextSuccess").gameObject.SetActive (true);
			isPurchasing = false;

		} else if (isRestoring) {
			winShopConfirm.SetActive (true);
			winShopConfirm.transform.Find ("TextRetore").gameObject.SetActive (true);
			isRestoring = false;
			needReboot = true;
		}

		if (needReboot) {
			winShopConfirm.transform.Find ("BtnOkForReboot").gameObject.SetActive (true);
		} else {
			winShopConfirm.transform.Find ("BtnOk").gameObject.SetActive (true);
		}
	}


	/// <summary>
	/// Both flags are cleared so a later success is not shown as this request's result.
	/// </summary>
	public void OnBuyFailure() {
		resetWinShopConfirmItems ();
		winShopConfirm.SetActive (true);
		winShopConfirm.transform.Find ("TextFailure").gameObject.SetActive (true);
		winShopConfirm.transform.Find ("BtnOk").gameObject.SetActive (true);

		isPurchasing = false;
		isRestoring = false;
	}

	public void actionConfirmOK() {
		winShopConfirm.SetActive (false);
		resetWinShopConfirmItems ();
	}

	/// <summary>
	/// Swaps the window's contents to the reboot text and button but never activates the window
	/// itself, so they appear only if it is already open.
	/// </summary>
	public void showRebootDialog() {
		resetWinShopConfirmItems ();
		winShopConfirm.transform.Find ("BtnReboot").gameObject.SetActive (true);
		winShopConfirm.transform.Find ("TextReboot").gameObject.SetActive (true);
	}

	/// <summary>
	/// Closes and resets the confirmation window before quitting the application.
	/// </summary>
	public void actionReboot() {
		winShopConfirm.SetActive (false);
		resetWinShopConfirmItems ();
		Application.Quit ();
	}

}
