/*
 * Drives one wandering creature: Init places it, gives its skinned meshes a shared material and
 * starts its entry animation, then Update steers it along a heading that drifts at random, can bob
 * it up and down, and removes it when it leaves a widened screen rectangle or its lifetime runs
 * out. Touch only raises a flag. The next Update uses that flag to pick a random reaction pattern
 * from touchAnimes, which then overrides speed, turning and eye texture until its timer ends.
 * Update stays idle until Init has run. The ending shrink, the entry animation, a serial-tap
 * sequence and a fresh touch each end that frame's Update early, so only one of them acts in a
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class obj1_bug : MonoBehaviour
{
	/// <summary>
	/// Also widens outRect on every side, so the creature is removed only once its position is this
	/// far beyond the screen edge.
	/// </summary>
	public float bodyHalfSize;						// プレイフィールドの端から、吐き出されるときの点。それより内側でポップし、消えるときはそれより外側に消える（方向キー左右）Radius:0.5
	public float bodyOrientationDeg;				// どこを前にして動くか。0度は、右向きが前を表す。（方向キー右が左）
	public AnimationClip firstAnimation;			// 出現時のアニメ(Legacy)
	public float firstAnimationSpeed;				// 出現時のアニメの速度
	public AnimationClip moveAnimation;				// 移動しているときのアニメ(Legacy)
	public float moveSpeed;							// 移動するスピード（長さ/秒(方向キー)）
	public float rotateDegF;						// まわり込むように移動するときに、最小どれ位動くか（度数法(方向キー)）
	public float rotateDegT;						// まわり込むように移動するときに、最大どれ位動くか（度数法(方向キー)）
	public float rotateIntervalTime;				// まわり込んで軌道を変えるタイミング(秒)
	public bool isRotation;							// ほうき、モップなど、２つの方向も関係有りの時はYES(方向キー) 
	public bool isRotationLittle;					// 水玉虫などのように右左対称の姿のときはYES(方向キー) 
	public AnimationCurve moveCurve;				// 移動スピードを変えるためのカーブ
	public float moveCycleTime;						// フレームスピードが変わるカーブの周期(秒)
	public bool isFloatMove;						// ある高さを浮遊移動をするかどうか
	public float floatTime;							// 浮遊移動をする時間(秒)
	public float floatLengthY;						// 浮遊移動をする高さ(方向キー)
	public AnimationCurve floatCurve;				// 浮遊モード中の動きのアニメ曲線
	/// <summary>
	/// Once endTime passes, Update shrinks the creature from full size to zero over three seconds
	/// and then destroys it; movement and touches stop during that time.
	/// </summary>
	public float endTime;							// 登場から、消えはじめるまでの時間（秒。0以下の時は無限）
	public soundVoice.BUG_VOICES endVoiceNo;		// 終わるときの声のナンバー
	public soundVoice.COMEOUT comeoutNo;			// 登場時の声のナンバー
	public Renderer mrEye;							//目のえ

	//クリック/タップ時の連動アニメ
	[System.Serializable]
	public class touchPattern
	{
		[SerializeField]
		public AnimationClip Animation;				// 反応アニメ(Legacy)
		public float animeSpeed;					// アニメ速度
		public float moveSpeedTouch;				// クリック/タップした時の移動速度(方向キー Def:1.0)
		public bool isIgnoreMoveCycle;				// 移動スピードを変えるカーブもタッチ時は無効(YES/NO)
		public bool isIgnoreRotateDeg;				// まわり込んで軌道を変える動きもタッチ時は無効(YES/NO)
		public bool isIgnoreTouch;					// タッチ時に無効(YES/NO)
		public float touchTurnF;					// クリック/タップした時に進行方向が変わるか（度数法、MAX）
		public float touchTurnT;					// クリック/タップした時に進行方向が変わるか（度数法、MIN）
		public float animeTimeF;					// クリック/タップした後、みどりに戻るまでの時間F
		public float animeTimeT;					// クリック/タップした後、みどりに戻るまでの時間T
		public float moveFromVec;					// クリック/タップした時、その移動方向からどの角度(度)で移動するか。正は、進行方向から見て左。負なら右。
		public float moveFromVecLength;				// 同じく、どれだけの距離(長さ/秒(方向キー))動くか
		public AnimationCurve moveFromVecCurve;		// 動いた時に、移動距離を変えて動く場合に、それを制御するカーブ
		public Texture[] txEyes;					// まばたき画像(空は、まばたき無し）
		public bool isSerialAnime;					// 連続でクリック/タップしたときの動きがある場合はYES
		public AnimationClip serial_In_Animation;	// 連続クリック状態開始アニメ
		public AnimationClip serial_End_Animation;	// 連続クリック状態終了アニメ
		public int serial_TouchCount;				// クリック/タップ回数（０は時間）
		public float serial_EndTime;				// クリック/タップできる時間

		//----------------------------------------------------------------------------------
		//以下システム使用。
		//----------------------------------------------------------------------------------
		public soundVoice.BUG_VOICES voiceNo;		//声のナンバ-
		public soundVoice.BUG_VOICES serial_voiceNo;		//声のナンバ-
		public soundVoice.BUG_VOICES serialEnd_voiceNo;		//声のナンバ-
	}
	/// <summary>
	/// Update picks one entry at random for each accepted touch; with an empty array touches have
	/// no effect.
	/// </summary>
	public touchPattern[] touchAnimes;				// クリック/タップ時の動きのパターン

	AndroidInfo.ScreenInfo scr;						// スクリーンサイズ
	Animation anm;                                  // コンポーネントを入れる
	/// <summary>
	/// Update returns at once until Init sets this, so no field is read before Init has filled it.
	/// </summary>
	bool isStart;									// 初期化されたらtrueになる。
	/// <summary>
	/// Set by Init to 0 or 50 and added to the depth derived from height.
	/// </summary>
	float myZ;										// zは固定値。
	Vector3 myPos;									// Zを除く３軸の位置
	Vector3 vec;									// 向き（ベクトル）
	float deg;										// 角度（オイラー角のとほうき）
	float degAdd;									// 角度の変化量（上にあるまわり込みがオンの時に使われる）
	bool isFirstAnimeNow;							// 出現時のアニメ中
	bool isTouchFlag;								// クリック／タップされたフラグ
	/// <summary>
	/// Index into touchAnimes of the active reaction, or -1 for none; Update rebuilds utp from it
	/// every frame.
	/// </summary>
	int touchPos;									// クリック／タップアニメの再生IDナンバー
	float rtm;										// まわり込み移動のタイマー
	float ftm;										// 浮揚移動タイマー
	float ctm;										// 動いて消えるタイマー
	float etm;										// 消えるタイマー
	Rect outRect;									// 画面外判定
	int serialState;								// 連続クリックの状態　-1:無し、1:開始アニメ中、2:ループ中、3:終了中
	/// <summary>
	/// Scratch value holding getMyDeg's folded angle.
	/// </summary>
	float gmdDeg;

	touchPattern utp;								// 反応中のタッチパターン

	Vector3 floatUpV;								//浮遊移動の垂直移動
	float ttm;										//アニメ時間
	float ttmMax;									//アニメ時間最大
	/// <summary>
	/// Seconds elapsed and taps counted while serialState is 2.
	/// </summary>
	float stm;
	int scnt;

	/// <summary>
	/// Scratch value, used as shrink progress while ending and as the speed-curve factor while
	/// moving.
	/// </summary>
	float ufTmp;
	bool isEndVoiceFlag;							//終わりの声フラグ
	/// <summary>
	/// Index of the chosen eye texture, or -1 for none; it is passed to the touch voice.
	/// </summary>
	int eyeNo;


	//タッチ時など★必須
	public void Touch(){
		// Only records the tap, and the next Update acts on it. It is dropped there if the active
		// pattern sets isIgnoreTouch, and while serialState is 2 it counts as a repeat tap
		// instead.
		isTouchFlag = true;
	}


	//-----------------------------------
	//システム処理
	//-----------------------------------
	public void Init(AndroidInfo.ScreenInfo _scr, AndroidInfo.workObjs _wk, Material mat, Vector3 v){
		scr = _scr;
		foreach(Transform child in transform){
			SkinnedMeshRenderer uMRSK = child.GetComponent<SkinnedMeshRenderer>();
			if(uMRSK != null)
				uMRSK.material = mat;
		}
		myZ = transform.position.z < 1 ? 0 : 50;
		v.z = myZ;
		transform.position = v;

		animeSet();
		scr.csSoundVoice.PlayVoiceComeOut( comeoutNo );
		isStart = true;
	}

	/// <summary>
	/// Non-positive interval settings are forced to 1 because later code divides by them. degAdd is
	/// one interval's turn divided by the interval length, in degrees per second: a 30 degree pick
	/// with rotateIntervalTime 2 turns 15 degrees per second. The heading starts random, with 0
	/// degrees meaning Vector3.up.
	/// </summary>
	void animeSet(){
		if(rotateIntervalTime <= 0)
			rotateIntervalTime = 1;
		if(moveCycleTime <= 0)
			moveCycleTime = 1;
		if(floatTime <= 0)
			floatTime = 1;

		myPos = transform.position;
		deg = Random.Range(0f, 360f);
		degAdd = AndroidInfo.getPlusMinusRange(rotateDegF, rotateDegT) / rotateIntervalTime;
		vec = Quaternion.Euler(0, 0, deg) * Vector3.up;
		anm = gameObject.GetComponent<Animation>();
		if(firstAnimation != null){
			anm.clip = firstAnimation;
			anm[firstAnimation.name].speed = firstAnimationSpeed;
			isFirstAnimeNow = true;
		}else{
			anm.clip  = moveAnimation;                // 再生するアニメーションをセットする
			anm[moveAnimation.name].speed = 1;
			isFirstAnimeNow = false;
		}
		anm.Play();
		isTouchFlag = false;
		touchPos = -1;
		rtm = ftm = ctm = etm = 0;
		serialState = -1;
		if(mrEye != null)
			mrEye.gameObject.SetActive(false);
		// The bottom edge uses minY2 while the depth below uses minY; Rect.Contains on the Vector3
		// position later tests only x and y.
		outRect = new Rect(scr.minX - bodyHalfSize, scr.minY2 - bodyHalfSize, scr.maxX - scr.minX + bodyHalfSize * 2, scr.maxY - scr.minY2 + bodyHalfSize * 2);
		// Depth grows with height, so a creature lower on screen gets a smaller z, offset by its
		// layer value myZ.
		myPos.z = myPos.y - scr.minY + myZ;
		transform.position = myPos;
		transform.rotation = Quaternion.Euler(0, 0, getMyDeg());
	}
	/// <summary>
	/// Returns the body's z rotation. isRotation turns the body fully with the heading.
	/// isRotationLittle folds the heading into -90..90 so mirrored directions give the same lean,
	/// then scales it by 0.4, which caps the lean at 36 degrees. With neither flag the body never
	/// rotates.
	/// </summary>
	float getMyDeg(){
		if(isRotation){
			return deg - bodyOrientationDeg;
		}
		if(isRotationLittle){
			// Trace with bodyOrientationDeg 0: deg 150 gives 330, then 150, which folds past 90 to
			// 30 and returns 12; deg 30 also returns 12.
			gmdDeg = (deg - bodyOrientationDeg + 180) % 360;
			gmdDeg = gmdDeg < 0 ? gmdDeg + 180 : gmdDeg - 180;
			if(gmdDeg >= 0){
				gmdDeg = gmdDeg > 90 ? 90 - (gmdDeg - 90) : gmdDeg;
			}else{
				gmdDeg = gmdDeg < -90 ? -90 - (gmdDeg + 90) : gmdDeg;
			}
			return gmdDeg * 0.4f;
		}
		return 0;
	}

	//移動に戻る
	void setMoveAnime(){
		// Restores the move clip at speed 1, hides the eye overlay and clears the touch state, so
		// utp is null next frame and normal speed and turning resume.
		anm.clip  = moveAnimation;                // 再生するアニメーションをセットする
		anm[moveAnimation.name].speed = 1;
		anm.Play();
		if(mrEye != null)
			mrEye.gameObject.SetActive(false);
		isTouchFlag = false;
		touchPos = -1;
	}

	void Update () {
		if(!isStart)
			return;

		// The lifetime clock runs from Init and keeps running through the entry animation and
		// touch reactions.
		etm += Time.deltaTime;
		if(endTime > 0 && etm >= endTime){
			if(!isEndVoiceFlag && endVoiceNo != soundVoice.BUG_VOICES.NOTHING){
				isEndVoiceFlag = true;
				scr.csSoundVoice.PlayVoiceBugs( endVoiceNo );
			}
			// Progress over three seconds: 1.5 s past endTime gives 0.5, which is half size.
			ufTmp = (etm - endTime) / 3;
			transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, ufTmp);
			if(ufTmp >= 1)
				Destroy(this.gameObject);
			return;
		}
		//出現時のアニメ中は、ここでアニメさせているだけ
		if(isFirstAnimeNow){
			// Movement starts only after the entry clip has stopped playing.
			if(!anm.isPlaying){
				setMoveAnime();
				isFirstAnimeNow = false;
			}
			return;
		}
		utp = touchPos >= 0 ? touchAnimes[touchPos] : null;

		//連続クリックタップ可能中なら、タッチフラグで制御して戻れるようにする
		if(serialState != -1){
			switch(serialState){
				case 1:
					anm.clip  = utp.serial_In_Animation;                // 再生するアニメーションをセットする
					anm[utp.serial_In_Animation.name].speed = 1;
					anm.Play();
					if(mrEye != null)
						mrEye.gameObject.SetActive(false);
					stm = 0;
					scnt = 0;
					isTouchFlag = false;
					serialState = 2;
					break;
				case 2:
					stm += Time.deltaTime;
						// Each tap restarts the current clip. The voice plays only while the time
						// is under serial_EndTime and the tap count is positive and not yet
						// exceeded.
						if(isTouchFlag){
						isTouchFlag = false;
						anm.Stop();
						anm.Play();
						scnt++;
						if(utp.serial_voiceNo != soundVoice.BUG_VOICES.NOTHING && stm < utp.serial_EndTime && utp.serial_TouchCount > 0 && scnt <= utp.serial_TouchCount)
							scr.csSoundVoice.PlayVoiceBugs( utp.serial_voiceNo );
					}
					// With serial_TouchCount 3 the sequence ends on the fourth tap; with 0 only
					// serial_EndTime can end it.
					if(stm >= utp.serial_EndTime || (utp.serial_TouchCount > 0 && scnt > utp.serial_TouchCount)){
						anm.clip  = utp.serial_End_Animation;                // 再生するアニメーションをセットする
						anm[utp.serial_End_Animation.name].speed = 1;
						anm.Play();
						if(mrEye != null)
							mrEye.gameObject.SetActive(false);
						if(utp.serialEnd_voiceNo != soundVoice.BUG_VOICES.NOTHING)
							scr.csSoundVoice.PlayVoiceBugs( utp.serialEnd_voiceNo );
						serialState = 3;
					}
					break;
				case 3:
					if(!anm.isPlaying){
						setMoveAnime();
						serialState = -1;
					}
					break;
			}
			return;
		}

		//タッチフラグ
		if(isTouchFlag && touchAnimes.Length > 0){
			// An accepted touch skips movement for this frame.
			isTouchFlag = false;
			// A pattern with isIgnoreTouch blocks new touches until its timer ends, although the
			// flag is still cleared.
			if(utp == null || !utp.isIgnoreTouch){
				touchPos = Random.Range(0, touchAnimes.Length);
				utp = touchAnimes[touchPos];
				anm.clip  = utp.Animation;                // 再生するアニメーションをセットする
				anm[utp.Animation.name].speed = utp.animeSpeed;
				anm.Play();
				if(mrEye != null)
					mrEye.gameObject.SetActive(false);
				eyeNo = -1;
				if(mrEye != null && utp.txEyes != null && utp.txEyes.Length > 0){
					eyeNo = Random.Range(0, utp.txEyes.Length);
					mrEye.material.mainTexture = utp.txEyes[eyeNo];
					mrEye.gameObject.SetActive(true);
				}
				if(utp.touchTurnF != 0 || utp.touchTurnT != 0){
					// A turn picked by AndroidInfo.getPlusMinusRange from the pattern's bounds,
					// applied once at touch time.
					deg += AndroidInfo.getPlusMinusRange(utp.touchTurnF, utp.touchTurnT);
					vec = Quaternion.Euler(0, 0, deg) * Vector3.up;
				}
				// Reaction length in seconds; ttmMax keeps the starting value for the progress
				// ratio used further down.
				ttm = ttmMax = Random.Range(utp.animeTimeF, utp.animeTimeT);
				if(utp.voiceNo != soundVoice.BUG_VOICES.NOTHING){
					if(eyeNo != -1)
						scr.csSoundVoice.PlayVoiceBugs( utp.voiceNo, eyeNo );
					else
						scr.csSoundVoice.PlayVoiceBugs( utp.voiceNo );
				}
				return;
			}
		}

		//移動を計算
		ctm += Time.deltaTime;
		// Wraps the cycle timer so moveCurve is always sampled between 0 and 1.
		if(ctm >= moveCycleTime)
			ctm -= moveCycleTime;
		// ufTmp scales both this frame's forward speed and its turn rate.
		ufTmp = utp != null && utp.isIgnoreMoveCycle ? 1 : moveCurve.Evaluate(ctm / moveCycleTime);
		rtm += Time.deltaTime;
		if(rtm >= rotateIntervalTime){
			rtm -= rotateIntervalTime;
			degAdd = AndroidInfo.getPlusMinusRange(rotateDegF, rotateDegT) / rotateIntervalTime;
		}
		deg += (degAdd * ufTmp) * ((utp != null && utp.isIgnoreRotateDeg) ? 0 : 1) * Time.deltaTime;
		vec = Quaternion.Euler(0, 0, deg) * Vector3.up;
		myPos += vec * (utp == null ? moveSpeed : utp.moveSpeedTouch) * ufTmp * Time.deltaTime;
		if(isFloatMove){
			ftm += Time.deltaTime;
			if(ftm >= floatTime)
				ftm -= floatTime;
			// floatUpV is added only to the drawn position, not to myPos, so bobbing never changes
			// depth or the off-screen test.
			floatUpV = Vector3.up * floatCurve.Evaluate(ftm / floatTime) * floatLengthY;
		}else{
			floatUpV = Vector3.zero;
		}

		//タッチフラグオンで、反応状態の場合のタイマー
		if(utp != null){
			ttm -= Time.deltaTime;
			// When the reaction ends, either the serial sequence starts next frame or movement
			// resumes; this frame's position update is skipped.
			if(ttm <= 0){
				if(utp.isSerialAnime){
					serialState = 1;
				}else{
					setMoveAnime();
				}
				return;
			}
			// Sideways drift at moveFromVec degrees from the heading. The curve is sampled with a
			// progress value that runs from 0 at the touch to 1 at the end.
			if(utp.moveFromVec != 0 && utp.moveFromVecLength != 0)
				myPos += Quaternion.Euler(0, 0, utp.moveFromVec) * vec * (utp.moveFromVecLength * utp.moveFromVecCurve.Evaluate(1 - ttm / ttmMax)) * Time.deltaTime;
		}

		myPos.z = myPos.y - scr.minY + myZ;
		transform.position = myPos + floatUpV;
		transform.rotation = Quaternion.Euler(0, 0, getMyDeg());

		//画面外に行ったら消える
		if(!outRect.Contains(myPos))
			Destroy(this.gameObject);
	}
}
