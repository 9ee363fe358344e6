/*
 * Drives one sea creature. It enters from a screen edge or a random spot, swims along a heading
 * scaled by a repeating speed curve, can bob and tilt, and bounces off the top and bottom edges.
 * Init sets the material and calls animeSet to place it, and Update then runs each frame. A Touch
 * call only raises a flag, which the next Update turns into a random reaction from touchAnimes. A
 * reaction either swaps the clip, eye texture, speed and size for a random time, or hands frames
 * to the orgLogic_ routine chosen by OrginalLogic. The creature shrinks away after endTime, or is
 * destroyed once it passes the far edge.
 */
using UnityEngine;
using Valrelio.EduApp35;

public class obj3_sea : MonoBehaviour {

	// auto size
	public float bodyHalfSize;
	/// <summary>
	/// Subtracted from the heading when the body is turned to face its travel direction.
	/// </summary>
	public float bodyOrientationDeg;

	// move
	public AnimationClip moveAnimation;
	public enum MoveVector {
		R, L, N // R:右, L:左, N:指定無し
	}
	/// <summary>
	/// R starts off the left edge and leaves past the right, and L does the reverse. N spawns
	/// inside the screen with heading 0, which points straight up, and is not removed for leaving
	/// the screen.
	/// </summary>
	public MoveVector moveVector;
	/// <summary>
	/// Range in degrees of the random tilt away from horizontal; the sign of the tilt is picked at
	/// random.
	/// </summary>
	public float UpDownDegMin;
	public float UpDownDegMax;
	public float moveSpeed;

	// place
	public float placeYMin;
	public float placeYMax;

	public Vector3 firstScale;
	public float firstScaleTime;

	public AnimationCurve moveCurve;
	public float moveCycleTime;

	public bool isFloatMove;
	public float floatTime;
	public float floatLengthY;
	public AnimationCurve floatCurve;

	public bool isRotationFloat;
	public float rotationFloatDeg;

	/// <summary>
	/// Seconds until the shrink-out begins; zero or less keeps the creature until it leaves the
	/// screen.
	/// </summary>
	public float endTime;

	// eye
	public Renderer mrEye;

	public soundVoice.SEA_VOICES spLogicVoiceNo;

	// touch pattern
	[System.Serializable]
	public class touchPatternSea {
		/// <summary>
		/// 0 runs the clip-based reaction, and 10, 20, 30, 40, 50 and 60 each select an orgLogic_
		/// routine.
		/// </summary>
		public int OrginalLogic;
		public AnimationClip Animation;
		public float animeSpeed;
		public bool isIgnoreMoveCycle;
		public float moveSpeedTouch;
		public bool isTouchChangeVec;
		public bool isIgnoreTouch;
		/// <summary>
		/// Range of seconds a clip reaction lasts before the swim clip returns.
		/// </summary>
		public float animeTimeF;
		public float animeTimeT;
		public bool isSizeChange;
		public float chgSizeXY;
		public Texture[] txEyes;
		public soundVoice.SEA_VOICES voiceNo;
	}
	public touchPatternSea[] touchAnimes;

	AndroidInfo.ScreenInfo scr;
	AndroidInfo.workObjs wk;
	worldCtrl03Sea ctrl;

	Animation anm;
	bool isStart;
	Vector3 myPos;
	bool isTouchFlag;
	/// <summary>
	/// Index into touchAnimes of the running reaction, or -1 while swimming.
	/// </summary>
	int touchPos;
	Vector3 vec;
	float roll, deg, degFR;
	float ftm, ctm, etm, stm;
	touchPatternSea utp;
	Vector3 floatUpV, lastPos;
	float ttm, ufTmp, ufwk1, ufwk2;
	int eyeNo;

	// original logic
	int olCnt;
	Vector3 olVec, olScaleV;
	float olWk, olTm, olSin, olStart, olEnd, olLerpTm;
	static string kameIn = "Anm01";
	static string kameOut = "Anm02";
	bool olTF;
	float olConstNum, olConstTime, olConstInterval, olConstDeg, olConstXmin, olConstXmax, olConstYmin, olConstYmax;
	Quaternion olBkQue;
	Vector3 olBkPos, olBkScl;

	/// <summary>
	/// Update does nothing until this runs, because isStart is set only here. Each direct child
	/// with a SkinnedMeshRenderer gets the given material, and children without one are skipped.
	/// </summary>
	public void Init(AndroidInfo.ScreenInfo _scr, AndroidInfo.workObjs _wk, Material mat, worldCtrl03Sea _ctrl) {
		scr = _scr;
		wk = _wk;
		ctrl = _ctrl;
		foreach(Transform t in transform) {
			SkinnedMeshRenderer smr = t.GetComponent<SkinnedMeshRenderer>();
			if (smr == null) {
				continue;
			}
			smr.material = mat;
		}
		animeSet();
		isStart = true;
	}

	public void animeSet() {
		// Zero or negative times would divide by zero in the phase calculations, so they fall back
		// to one second.
		if(moveCycleTime <= 0f) {
			moveCycleTime = 1f;
		}

		if(floatTime <= 0f) {
			floatTime = 1f;
		}

		if(firstScaleTime <= 0f) {
			firstScaleTime = 1f;
		}

		// The heading rotates Vector3.up about z, so -90 points right and 90 points left. For
		// example, R with a tilt of 20 and a positive sign gives deg = -70 and vec ≈ (0.94, 0.34),
		// which is up and to the right.
		if (moveVector == MoveVector.R) {
			myPos.x = scr.minX - bodyHalfSize;
			deg = -90f + Random.Range(UpDownDegMin, UpDownDegMax) * (Random.value >= 0.5f ? -1f : 1f);
		} else if (moveVector == MoveVector.L) {
			myPos.x = scr.maxX + bodyHalfSize;
			deg = 90f + Random.Range(UpDownDegMin, UpDownDegMax) * (Random.value >= 0.5f ? -1f : 1f);
		} else {
			myPos.x = Random.Range(scr.minX + bodyHalfSize, scr.maxX - bodyHalfSize);
			deg = 0f;
		}
		// Example: with minY 0, maxY 10 and a random value of 0.95, y is 9.5. With bodyHalfSize 1
		// it is pulled down to 9 so the body stays inside.
		myPos.y = scr.minY + (scr.maxY - scr.minY) * Random.Range(placeYMin, placeYMax);
		if(myPos.y - bodyHalfSize < scr.minY) {
			myPos.y = scr.minY + bodyHalfSize;
		}
		if(myPos.y + bodyHalfSize > scr.maxY) {
			myPos.y = scr.maxY - bodyHalfSize;
		}
		// z follows the height above the bottom edge, so depth order tracks screen height.
		myPos.z = myPos.y - scr.minY;
		vec = Quaternion.Euler(0f, 0f, deg) * Vector3.up;
		anm = gameObject.GetComponent<Animation>();
		// setMoveAnime resets the scale to one, so the spawn scale must be applied after it.
		setMoveAnime();
		ftm = 0f;
		ctm = 0f;
		etm = 0f;
		// The grow-in starts as if a firstScale.x share of it had already passed. For example, a
		// time of 2 and firstScale.x of 0.5 start it halfway, and 1 or more skips it.
		stm = firstScaleTime * firstScale.x;
		roll = 0f;
		transform.position = myPos;
		transform.rotation = Quaternion.Euler(0f, 0f, isRotationFloat ? deg - bodyOrientationDeg : roll);
		transform.localScale = firstScale;
	}

	/// <summary>
	/// Replaces the placement chosen by animeSet with the given pose.
	/// </summary>
	public void Init2(Vector3 pos, Quaternion que, Vector3 scale) {
		myPos = pos;
		transform.position = myPos;
		transform.rotation = que;
		transform.localScale = scale;
		// Ends the grow-in started by Init, which would otherwise take the copy back to full size.
		stm = firstScaleTime;
	}

	/// <summary>
	/// Only records the touch; the next Update picks the reaction or drops the touch.
	/// </summary>
	public void Touch() {
		isTouchFlag = true;
	}

	/// <summary>
	/// Returns the creature to plain swimming: swim clip, hidden eye, scale one, no pending touch
	/// and no running reaction.
	/// </summary>
	void setMoveAnime() {
		anm.clip = moveAnimation;
		anm[moveAnimation.name].speed = 1;
		anm.Play();
		if(mrEye != null) {
			mrEye.gameObject.SetActive(false);
		}
		transform.localScale = Vector3.one;
		isTouchFlag = false;
		touchPos = -1;
	}

	void Update () {
		if(!isStart) {
			return;
		}

		if (stm < firstScaleTime) {
			stm += Time.deltaTime;
			transform.localScale = Vector3.Lerp(firstScale, Vector3.one, stm / firstScaleTime);
		}

		// After endTime the creature shrinks to zero over 3 seconds and is then destroyed; 1.5
		// seconds past endTime gives half scale. The return skips all movement meanwhile.
		etm += Time.deltaTime;
		if (endTime > 0f) {
			if(etm >= endTime) {
				ufTmp = (etm - endTime) / 3f;
				transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, ufTmp);
				if (ufTmp >= 1f) {
					Destroy(gameObject);
				}
				return;
			}
		}

		if ((moveVector == MoveVector.R && (myPos.x - bodyHalfSize > scr.maxX)) ||
		    (moveVector == MoveVector.L && (myPos.x + bodyHalfSize < scr.minX))) {
			Destroy(gameObject);
		}

		// utp is read again each frame from touchPos, so a reaction lasts until setMoveAnime sets
		// touchPos back to -1.
		utp = touchPos < 0 ? null : touchAnimes[touchPos];
		if(utp != null) {
			// All routines except 30 return here and take over the whole frame. Touches that
			// arrive meanwhile stay pending until setMoveAnime clears them, except that
			// orgLogic_kame reads them itself. Case 30 breaks, so its spin runs alongside normal
			// swimming and touch handling.
			if (utp.OrginalLogic >= 10) {
				switch(utp.OrginalLogic) {
				case 10:
					orgLogic_tako(false);
					return;
				case 20:
					orgLogic_kurage(false);
					return;
				case 30:
					orgLogic_hitode(false);
					break;
				case 40:
					orgLogic_kame(false);
					return;
				case 50:
					orgLogic_iruka(false);
					return;
				case 60:
					orgLogic_wakame(false);
					return;
				}
			}
		}
		if (isTouchFlag && touchAnimes.Length > 0) {
			isTouchFlag = false;

			// A running reaction with isIgnoreTouch swallows the touch. Otherwise a random pattern
			// starts, and it can be the same one again.
			if(utp == null || !utp.isIgnoreTouch) {
				touchPos = Random.Range(0, touchAnimes.Length);
				utp = touchAnimes[touchPos];
				// -1 means no eye texture was chosen, which selects the voice call without an
				// index.
				eyeNo = -1;
				if (utp.OrginalLogic >= 10) {
					switch(utp.OrginalLogic) {
					case 10:
						orgLogic_tako(true);
						break;
					case 20:
						orgLogic_kurage(true);
						break;
					case 30:
						orgLogic_hitode(true);
						break;
					case 40:
						orgLogic_kame(true);
						break;
					case 50:
						orgLogic_iruka(true);
						break;
					case 60:
						orgLogic_wakame(true);
						break;
					}
				} else if (utp.OrginalLogic == 0) {
					anm.clip = utp.Animation;
					anm[utp.Animation.name].speed = utp.animeSpeed;
					anm.Stop();
					anm.Play();
					if(mrEye != null) {
						mrEye.gameObject.SetActive(false);
					}

					if(mrEye != null && utp.txEyes != null && utp.txEyes.Length > 0) {
						eyeNo = Random.Range(0, utp.txEyes.Length);
						mrEye.material.mainTexture = utp.txEyes[eyeNo];
						mrEye.gameObject.SetActive(true);
					}

					// Picks a new tilt in the same left or right direction. For N, deg stays as it
					// is, but vec is still rebuilt from it.
					if (utp.isTouchChangeVec) {
						if (moveVector == MoveVector.R) {
							deg = -90f + Random.Range(UpDownDegMin, UpDownDegMax) * (Random.value >= 0.5f ? -1f : 1f);
						} else if (moveVector == MoveVector.L) {
							deg = 90f + Random.Range(UpDownDegMin, UpDownDegMax) * (Random.value >= 0.5f ? -1f : 1f);
						}
						vec = Quaternion.Euler(0f, 0f, deg) * Vector3.up;
					}
				}

				if(utp.voiceNo != soundVoice.SEA_VOICES.NOTHING) {
					if (eyeNo != -1) {
						scr.csSoundVoice.PlayVoiceSeas(utp.voiceNo, eyeNo);
					} else {
						scr.csSoundVoice.PlayVoiceSeas(utp.voiceNo);
					}
				}

				if (utp.isSizeChange) {
					transform.localScale = new Vector3(utp.chgSizeXY, utp.chgSizeXY, 1f);
				}

				// Length of the reaction in seconds, counted down further below.
				ttm = Random.Range(utp.animeTimeF, utp.animeTimeT);
				return;
			}
		}

		// ctm wraps every moveCycleTime, so moveCurve is sampled at a 0 to 1 phase. For example,
		// 0.25 seconds into a 1 second cycle samples the curve at 0.25.
		ctm += Time.deltaTime;
		if(ctm >= moveCycleTime) {
			ctm -= moveCycleTime;
		}
		ufTmp = utp != null && utp.isIgnoreMoveCycle ? 1f : moveCurve.Evaluate(ctm / moveCycleTime);
		myPos += vec * (utp == null ? moveSpeed : utp.moveSpeedTouch) * ufTmp * Time.deltaTime;

		if (isFloatMove) {
			ftm += Time.deltaTime;
			if(ftm >= floatTime) {
				ftm -= floatTime;
			}
			// Bobbing is an offset added only to the displayed position, so myPos keeps the base
			// path.
			floatUpV = Vector3.up * floatCurve.Evaluate(ftm / floatTime) * floatLengthY;
			if(isRotationFloat) {
				ufwk1 = floatCurve.Evaluate(ftm / floatTime);
				// Sampling 0.01 seconds earlier shows whether the curve is rising or falling, and
				// the tilt leans that way. The tilt is largest where the curve is near 0; with
				// rotationFloatDeg 10 and a rising value of 0.5, degFR is 5.
				ufwk2 = floatCurve.Evaluate((ftm - 0.01f) / floatTime);
				if (ufwk1 > ufwk2) {
					degFR = 1f * (rotationFloatDeg - rotationFloatDeg * Mathf.Abs(ufwk1));
				} else {
					degFR = -1f * (rotationFloatDeg - rotationFloatDeg * Mathf.Abs(ufwk1));
				}
			}
		} else {
			floatUpV = Vector3.zero;
		}

		// When the reaction time runs out, swimming resumes and this frame's position is not
		// applied.
		if (utp != null) {
			ttm -= Time.deltaTime;
			if(ttm <= 0) {
				setMoveAnime();
				return;
			}
		}

		myPos.z = myPos.y - scr.minY;
		lastPos = myPos + floatUpV;
		// Hitting the top or bottom clamps the shown position and flips the vertical heading, so
		// the creature bounces.
		if (lastPos.y - bodyHalfSize < scr.minY) {
			lastPos.y = scr.minY + bodyHalfSize;
			vec.y *= -1f;
		}
		if (lastPos.y + bodyHalfSize > scr.maxY) {
			lastPos.y = scr.maxY - bodyHalfSize;
			vec.y *= -1f;
		}
		lastPos.z = lastPos.y - scr.minY;
		transform.position = lastPos;
		// With isRotationFloat the body faces its heading plus the bob tilt; otherwise it uses
		// roll, which only orgLogic_hitode changes.
		transform.rotation = Quaternion.Euler(0f, 0f, isRotationFloat ? deg - bodyOrientationDeg + degFR : roll);
	}

	/// <summary>
	/// Saves the transform so that orgLogic_Finish(true) can undo a routine's changes.
	/// </summary>
	void orgLogic_Init() {
		olBkPos = transform.position;
		olBkQue = transform.rotation;
		olBkScl = transform.localScale;
	}
	void orgLogic_Finish(bool isRestore) {
		if(isRestore) {
			transform.position = olBkPos;
			transform.rotation = olBkQue;
			transform.localScale = olBkScl;
		}
		setMoveAnime();
	}

	/// <summary>
	/// Squashes and stretches over one sine cycle in 2 seconds. At sin 1 the scale is (1.3, 0.6),
	/// at sin -1 it is (0.5, 1.5), and at sin 0 it is (1, 1). The saved transform is restored at
	/// the end.
	/// </summary>
	void orgLogic_tako(bool isInit) {
		if (isInit) {
			orgLogic_Init();
			olConstTime = 2f;
			olConstNum = 1f;
			olConstXmin = 0.5f;
			olConstXmax = 1.3f;
			olConstYmin = 0.6f;
			olConstYmax = 1.5f;
			olScaleV = Vector3.one;
			olTm = 0f;
			olEnd = 2f * Mathf.PI * olConstNum;
		} else {
			// olTm gains olEnd for every olConstTime seconds, so it reaches olEnd after exactly
			// olConstTime.
			olTm += olEnd * (Time.deltaTime / olConstTime);
			if(olTm >= olEnd) {
				orgLogic_Finish(true);
				return;
			}
			olSin = Mathf.Sin(olTm);
			olScaleV.x = olSin >= 0f ? (olConstXmax - 1f) * olSin + 1f : (olConstXmin - 1f) * -olSin + 1f;
			olScaleV.y = -olSin >= 0f ? (olConstYmax - 1f) * -olSin + 1f : (olConstYmin - 1f) * olSin + 1f;
			transform.localScale = olScaleV;
		}
	}

	/// <summary>
	/// Runs for one frame. If the scale x is above 0.5, it shrinks by 0.15 (for example from 1 to
	/// 0.85) and asks ctrl for a copy at the same pose. At 0.5 or below, nothing is copied.
	/// </summary>
	void orgLogic_kurage(bool isInit) {
		if (isInit) {
			orgLogic_Init();
		} else {
			olWk = transform.localScale.x;
			if (olWk > 0.5f) {
				olWk -= 0.15f;
				transform.localScale = new Vector3(olWk, olWk, olWk);
				ctrl.pleaseCopy(wk, transform.position, transform.rotation, transform.localScale);
			}
			orgLogic_Finish(false);
			// setMoveAnime resets the scale to 1, so the shrunk size is set again and kept.
			transform.localScale = new Vector3(olWk, olWk, olWk);
		}
	}

	/// <summary>
	/// olTF flips on every touch that picks this pattern, so alternate touches start and stop the
	/// spin. Starting reads the current z angle into roll. While the spin is on, it waits 0.05
	/// seconds and then turns 45 degrees over 0.1 seconds, repeating.
	/// </summary>
	void orgLogic_hitode(bool isInit) {
		if (isInit) {
			if(!olTF) {
				olConstNum = 45f;
				olConstTime = 0.1f;
				olConstInterval = 0.05f;
				olCnt = 0;
				roll = transform.rotation.eulerAngles.z;
			}
			olTm = 0f;
			olTF = !olTF;
		} else {
			if(olTF) {
				if (olCnt == 0) {
					olTm += Time.deltaTime;
					if(olTm >= olConstInterval) {
						olTm = 0f;
						olCnt = 1;
					}
				} else {
					roll += olConstNum * Time.deltaTime / olConstTime;
					olTm += Time.deltaTime;
					if(olTm >= olConstTime) {
						olTm = 0f;
						olCnt = 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays the kameIn clip and then waits. Each touch after that clip ends plays spLogicVoiceNo,
	/// starts a 0.666 second wobble and uses up one of 2 to 5 allowed touches. kameOut starts 10
	/// seconds after the routine began, or right after the wobble that uses the last touch.
	/// </summary>
	void orgLogic_kame(bool isInit) {
		if (isInit) {
			orgLogic_Init();
			olCnt = Random.Range(2, 6);
			olConstNum = 5f;
			olConstTime = 0.666f;
			olConstDeg = 35f;
			olConstInterval = 10f;
			olTF = true;
			olTm = 0f;
			olEnd = 0f;
			anm.clip = anm[kameIn].clip;
			anm[kameIn].speed = 1f;
			anm.Play();
			if(mrEye != null) {
				mrEye.gameObject.SetActive(false);
			}
			isTouchFlag = false;
		} else {
			if(olTF) {
				if(isTouchFlag) {
					isTouchFlag = false;
					if(!anm.isPlaying) {
						if(spLogicVoiceNo != soundVoice.SEA_VOICES.NOTHING) {
							scr.csSoundVoice.PlayVoiceSeas(spLogicVoiceNo);
						}
						olTm = olConstTime;
						olCnt--;
					}
				}
				if (olTm > 0f) {
					olTm -= Time.deltaTime;
					// The wobble reaches up to 35 degrees, with five swings over 0.666 seconds,
					// and its size shrinks in step with olTm as olTm counts down to 0.
					olWk = olConstDeg * Mathf.Sin(2f * Mathf.PI * olConstNum * olTm / olConstTime) * (olTm / olConstTime);
					transform.rotation = Quaternion.Euler(0f, 0f, olWk);
					if (olTm <= 0f) {
						transform.rotation = Quaternion.identity;
						if(olCnt <= 0) {
							olEnd = olConstInterval;
						}
					}
				}
				olEnd += Time.deltaTime;
				if(olEnd >= olConstInterval) {
					olTF = false;
					anm.clip = anm[kameOut].clip;
					anm[kameOut].speed = 1f;
					anm.Play();
				}
			} else {
				// Once kameOut finishes, the saved transform is restored and swimming resumes.
				if (!anm.isPlaying) {
					orgLogic_Finish(true);
				}
			}
		}
	}

	/// <summary>
	/// Loops the body around a circle of radius 2.5 three times in 2 seconds. The centre lies 2.5
	/// units from the body in direction olWk, and olStart (olWk + 270 degrees) points from that
	/// centre back to the body. The loop therefore begins exactly where the body is, and the
	/// falling angle turns it clockwise.
	/// </summary>
	void orgLogic_iruka(bool isInit) {
		if (isInit) {
			orgLogic_Init();
			olConstTime = 2f;
			olConstNum = 3f;
			olConstDeg = 2.5f;
			olWk = deg - 90f + degFR;
			olStart = (olWk + 180f + 90f) * Mathf.Deg2Rad;
			olEnd = olStart - 2f * Mathf.PI * olConstNum;
			olVec = transform.position + (Quaternion.Euler(0f, 0f, olWk) * Vector3.up * olConstDeg);
			olLerpTm = 0f;
		} else {
			// myLerp3 maps the 0 to 1 progress onto the angle range, and at progress 1 the saved
			// transform is restored.
			olLerpTm += Time.deltaTime / olConstTime;
			olTm = AndroidInfo.myLerp3(olStart, olEnd, olLerpTm);
			if (olLerpTm >= 1f) {
				orgLogic_Finish(true);
				return;
			}
			olScaleV.x = olVec.x + Mathf.Cos(olTm) * olConstDeg;
			olScaleV.y = olVec.y + Mathf.Sin(olTm) * olConstDeg;
			transform.position = olScaleV;
			transform.localRotation = Quaternion.Euler(0f, 0f, olTm * Mathf.Rad2Deg + (-180f - bodyOrientationDeg));
		}
	}

	/// <summary>
	/// Uses the same sine scaling as orgLogic_tako, but with three cycles in 1 second. Width swings
	/// between 0.7 and 1.6, while height stays 1 because both y limits are 1.
	/// </summary>
	void orgLogic_wakame(bool isInit) {
		if (isInit) {
			orgLogic_Init();
			olConstTime = 1f;
			olConstNum = 3f;
			olConstXmin = 0.7f;
			olConstXmax = 1.6f;
			olConstYmin = 1f;
			olConstYmax = 1.0f;
			olScaleV = Vector3.one;
			olTm = 0f;
			olEnd = 2f * Mathf.PI * olConstNum;
		} else {
			olTm += olEnd * (Time.deltaTime / olConstTime);
			if(olTm >= olEnd) {
				orgLogic_Finish(true);
				return;
			}
			olSin = Mathf.Sin(olTm);
			olScaleV.x = olSin >= 0f ? (olConstXmax - 1f) * olSin + 1f : (olConstXmin - 1f) * -olSin + 1f;
			olScaleV.y = -olSin >= 0f ? (olConstYmax - 1f) * -olSin + 1f : (olConstYmin - 1f) * olSin + 1f;
			transform.localScale = olScaleV;
		}
	}
}
