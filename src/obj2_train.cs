/*
 * Moves a train of cars along a fixed polyline taken from an AndroidInfo.lineInfo. Init builds the
 * cars from an engine template and a coach template, draws the track with a LineRenderer and puts
 * every car on the first point. Update then either drives the engine forward with eased starts and
 * stops, or, while a car is dragged, pulls the engine toward the spot that puts that car under the
 * finger. Each frame setPos advances only the engine and lays every following car a fixed track
 * distance behind it. getPosition turns such distances into a segment index plus an offset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class obj2_train : MonoBehaviour
{
	//シーン遷移時にセットされるべき変数
	public GameObject goTrainMain;					// 機関車オブジェクトmeter
	public GameObject goTrainSub;					// 各車両オブジェクトmeter
	public bool isUseOfMainAtTheLast;				// 最後尾も機関車を使用するときはTrue
	public int minTrainNum;							// 最少の車両数
	public int maxTrainNum;							// 最大の車両数
	public float trainMoveLengthPerSec;				// 自走時の移動速度 meter/sec
	public float trainRollingDegPerSec;				// 自走時の、カーブ中に顔を向ける速度 deg/sec
	public float trainDistance;						// 列車間の距離meter
	public soundVoice.TRAIN_VOICES StopVoiceNo;
	public soundVoice.TRAIN_VOICES RestartVoiceNo;
	public soundVoice.TRAIN_VOICES DragVoiceNo;
	public soundVoice.TRAIN_VOICES BackVoiceNo;
	public soundVoice.TRAIN_VOICES BackVoiceNo2;
	public soundVoice.LOOP_SOUND DragSoundVoiceNo;
	public static float _SpeedAcceleration = 3;							// 自走状態への移行。何秒かかって最高速度に達するか
	public static float _SpeedDeceleration = 1.5f;							// 自走から止まるまでの時間
	/// <summary>
	/// Counted from the start of deceleration, so with the defaults the train stands still for
	/// about 3.5 s before it restarts by itself.
	/// </summary>
	public static float _StopTimeLimit = 5;							// 自走から止まるまでの、始めから何秒間、切り替えされないタイム
	/// <summary>
	/// A drag faster than 14 times the cruising speed starts the drag sound once per drag.
	/// </summary>
	public static float _DragSpeedPer = 14;							// 何倍以上の速度でドラッグしたら、ドラッグ音を発する
	

	//private
	int status = -1;
	AndroidInfo.ScreenInfo scr;								// 画面の広さ
	LineRenderer lineRend;
	/// <summary>
	/// Read from the templates' local x offsets and used to space the cars in setPos and
	/// getTrainPosLength.
	/// </summary>
	float trainDistance1;										// ラインレンダラーの２点間の距離。（車間とは別）
	float trainDistance2;										// ラインレンダラーの２点間の距離。（車間とは別）
	int totalNum;
	Transform[] trains;											//　各Transform
	AndroidInfo.lineInfo pointLst;
	int mainPos;												// Position番号
	float lengthFromPos;										// Positionからのちょうど位置(meter)
	float mainPer;												// 次のPositionまでの長さ基準の割合
	/// <summary>
	/// Number of track points. Segment i runs from points[i] to points[i+1], so the last valid
	/// segment index is maxLineCount-2.
	/// </summary>
	int maxLineCount;											// 最後にいる、LineRendererのWayPointの数
	Color[] cols = {Color.red, Color.green, Color.yellow};		//デバッグ用
	List<Vector3> points;
	List<float> degrees;
	List<float> lengths;
	/// <summary>
	/// Index of the last segment. getPosition clamps to it, and the run ends when the tail car
	/// reaches its far end.
	/// </summary>
	int endPos;													//終了地点
	/// <summary>
	/// Extra speed added after a drag is released; Update shrinks it every frame.
	/// </summary>
	float speedOver;											// ドラッグの離した瞬間の速さと、止まるまでの時間
	Vector3 measureV;											// 計測時の変数
	Vector3 measureVbk;											// 同上
	float measureSpeed;											// 同上
	float measureStartTime;										// 同上
	float measureTotalSpeed;									// 同上
	/// <summary>
	/// 0 means cruise, 1 accelerate and -1 decelerate.
	/// </summary>
	int speedUpDownFlag;										// 自動走行時の、加速、減速、定速の状態フラグ
	float speedUpDownTime;										// 自動走行時の、加減速のタイマー（割合）
	int dragPos;												// ドラッグ時の、仮想Position番号
	float lengthFromDragPos;									// ドラッグ時の、仮想Positionからのちょうど位置」
	int ttPos;													// 指定した車両の、Position番号
	float touchTrainDistance;									// ドラッグ時の、指定した車両のmainPosからのposition
	int touchTrainNum;											// ドラッグ時の、指定した車両の番号
	int tmi;													// 最も近くにあるposition番号 判定前
	int tmNearPos;												// 最も近くにあるposition番号
	int tmNearPos2;												// 最も近くの次の番号
	float tmLen;													// 最近４点の誤差
	float tmLen2;													// 最近４点の誤差
	float tmWk1;
	float tmWk2;
	bool isFastSpeed;											// ドラッグ時の速度が設定より速ければtrue
	float utm;
	float speed;
	float speedMax;
	float uAdd;													// 細かい計算用
	float uf;													// 細かい計算用
	/// <summary>
	/// These work fields are shared object state, so each helper overwrites its own set on every
	/// call.
	/// </summary>
	int si;		//setPos処理用変数
	int spos;	//setPos処理用変数
	float sdist;//setPos処理用変数
	float slen;	//setPos処理用変数
	float sper;	//setPos処理用変数
	int gBanpei;
	int gti;	//getTrainPosLength処理用変数
	float gtDist;//getTrainPosLength処理用変数
	float gtLen;//getTrainPosLength処理用変数
	float gnLen;//getNear処理用変数
	float gnLen1;//getNear処理用変数
	float gnLen2;//getNear処理用変数
	Vector3 ab;		//getNormalPoint処理用変数
	Vector3 ap;		//getNormalPoint処理用変数
	Vector3 ax;		//getNormalPoint処理用変数
	int dui;	//deb処理用変数

	// 初期化時に1回だけ走る。
	public void Init(AndroidInfo.ScreenInfo _scr, AndroidInfo.workObjs _wk, Material mat, AndroidInfo.lineInfo plst, GameObject lineSenro ){
		// Expects parallel lists: linePoints for positions, lineDegs for each segment's angle and
		// lineLength for each segment's length. It also reparents the track object under the
		// train.
		scr = _scr;
		pointLst = plst;
		trainDistance1 = goTrainMain.transform.localPosition.x;
		trainDistance2 = goTrainSub.transform.localPosition.x;
		goTrainMain.GetComponent<MeshRenderer>().material = mat;
		goTrainSub.GetComponent<MeshRenderer>().material = mat;

		points = pointLst.linePoints;
		degrees = pointLst.lineDegs;
		lengths = pointLst.lineLength;

		maxLineCount = points.Count;
		endPos = maxLineCount - 2;

		speedOver = 0;
		speedUpDownFlag = 0;
		speedUpDownTime = 0;

		//　指定された範囲からランダムに車両数を決める
		gameObject.transform.position = points[0];		//初期出現位置をセットする
		// Inclusive pick: with min 2 and max 4, Random.Range(1, 4) yields 1 to 3, so totalNum is 2
		// to 4.
		totalNum = Random.Range( minTrainNum-1, maxTrainNum-1 +1) +1;	//これから生成する、車両の数

		//　車両数に合わせて、3両目以降を複製する
		if(totalNum == 1){
			Destroy( goTrainSub.gameObject );
			trains = new Transform[1];
			trains[0] = goTrainMain.transform;
		}else{
			trains = new Transform[totalNum];
			trains[0] = goTrainMain.transform;
			trains[1] = goTrainSub.transform;
			if(isUseOfMainAtTheLast && totalNum == 2){		// With two cars the second is already the tail, so it becomes the flipped engine too.
				Destroy( goTrainSub.gameObject );
				trains[1] = Instantiate( goTrainMain, Vector3.zero, Quaternion.identity, gameObject.transform	).transform;
				trains[1].localScale = new Vector3( -1, 1, 1 );
			}
			for(var i=2; i < totalNum; i++){		//各車両ブロックを2ブロック目から生成する。最後尾も機関車の場合は反転した機関車を置く
				GameObject goWk;
				if(isUseOfMainAtTheLast && i == totalNum - 1){
					goWk = Instantiate( goTrainMain, Vector3.zero, Quaternion.identity, gameObject.transform	);
					goWk.transform.localScale = new Vector3( -1, 1, 1 );
				}else{
					goWk = Instantiate( goTrainSub, Vector3.zero, Quaternion.identity, gameObject.transform	);
				}
				trains[i] = goWk.transform;
			}
		}

		//　０番目を機関車とし、各車両に番号を名前として付ける
		for (int i=0; i < trains.Length; i++) {
			// Each car is named by its index so that touch can get the car number back by parsing
			// the name.
			trains[i].name = i.ToString();
		}

		//　各Transformのスプライトレイヤーをセットする
		for(int i = 0; i < totalNum; i++){
			trains[i].gameObject.GetComponent<MeshRenderer>().sortingLayerID = SortingLayer.NameToID("Temae");
		}

		//　線路を構築する
		lineSenro.transform.parent = gameObject.transform;
		lineSenro.transform.SetAsFirstSibling();
		
		lineRend = lineSenro.GetComponent<LineRenderer> ();

		lineRend.positionCount = maxLineCount;
		for (int i = 0; i < maxLineCount; i++) {
			lineRend.SetPosition (i, points[i]);
		}

		//　各車両の配置を始点に置く
		mainPos = 0;
		lengthFromPos = 0;
		// All cars start stacked on the first point; the first setPos call spreads them out along
		// the track.
		for(int i = 0; i < totalNum; i++){
			trains[i].position = points[0];
			trains[i].rotation = Quaternion.Euler(0, 0, degrees[0]);
		}

		//　update での 処理対象処理を動かす
		status = 0;
		// firstSound plays one of the two voices, chosen at random, one second later.
		StartCoroutine("firstSound");
	}
	IEnumerator firstSound(){
		// Waits one second after Init.
		yield return new WaitForSeconds(1);
		scr.csSoundVoice.PlayVoiceTrains( Random.value >= 0.5f ? BackVoiceNo : BackVoiceNo2 );
	}

	public void touch (string name) {
		// Update has no case for status 1, so the train holds still while a car is pressed.
		status = 1;
		// The car number comes from its name, falling back to 0. The touch becomes a drag if
		// touchMove follows, or a stop/start toggle if touchEnd comes first.
		touchTrainNum = AndroidInfo.tryParse( name, 0 );
	}

	public void touchMove (Vector3 v) {

		//最初の検査
		if(status != 10){
			// On the first call of a drag, finds where the touched car sits and how far it trails
			// the engine. Later calls move the nearest-point guess at most one point per call.
			getTrainPosLength(touchTrainNum, ref ttPos, ref touchTrainDistance);
			tmNearPos = ttPos;
			scr.csSoundVoice.PlayVoiceTrains( DragVoiceNo );
			isFastSpeed = false;
		}else{
			//ドラッグ中の近い点を求める
			tmi = tmNearPos;
			getNear(v, ref tmNearPos);
			if(tmi != tmNearPos)
				debugDisp.DispTextAdd("debText2", "near Change!(" + tmi.ToString() + " ->" + tmNearPos.ToString() + ")");
		}

		//　ドラッグして、離したその瞬間に次の座標が見たいので、座標を出して速度を計算しておく	
		if(tmNearPos == 0){
			tmNearPos = 0;
			tmNearPos2 = 1;
		}else if (tmNearPos == maxLineCount-1) {
			tmNearPos = maxLineCount-2;
			tmNearPos2 = maxLineCount-1;
		}else{
			// In the middle of the track it tests points half a _TrainMoveLength toward each
			// neighbour and takes the segment on the closer side; tmNearPos ends as that segment's
			// start index.
			tmWk1 = Vector3.Distance(points[tmNearPos] + (points[tmNearPos-1] - points[tmNearPos]).normalized * worldCtrl02Train._TrainMoveLength * 0.5f, v);
			tmWk2 = Vector3.Distance(points[tmNearPos] + (points[tmNearPos+1] - points[tmNearPos]).normalized * worldCtrl02Train._TrainMoveLength * 0.5f, v);
			if(tmWk1 < tmWk2){
				tmNearPos--;
			}
			tmNearPos2 = tmNearPos + 1;
		}
		//2点間の線分上で、最も近い位置取り
		getNormalPoint(v, points[tmNearPos], points[tmNearPos2], out tmLen, out tmLen2);
		// The fraction along the segment times its length: a finger projected 1 from the start and
		// 3 from the end of a 4-long segment gives 1.
		lengthFromDragPos = (tmLen / (tmLen+tmLen2)) * lengths[tmNearPos];

		// Shifting forward by the touched car's trailing distance gives the engine position that
		// would put that car under the finger.
		dragPos = getPosition(tmNearPos, ref lengthFromDragPos, touchTrainDistance);
		
		// measureV is the latest finger position; Update compares it with measureVbk to get the
		// drag speed.
		measureV = v;
		if(status != 10){
			measureSpeed = 0;
			measureVbk = v;
			measureStartTime = 0;
			measureTotalSpeed = 0;
			status = 10;
		}
	}
	public void touchEnd (){


		if(status != 10){
			scr.csSoundVoice.PlayVoiceTrains( speedUpDownFlag == -1 ? RestartVoiceNo : StopVoiceNo );
			// Mirrors the ramp progress so the speed carries over. Stopping at 0.4 of an
			// acceleration leaves 40% speed, and 1 - 0.4 = 0.6 starts deceleration at that same
			// 40%.
			speedUpDownTime = speedUpDownTime > 0 ? 1 - Mathf.Min(speedUpDownTime ,1) : 0;
			// After a plain tap this toggles between stopping and restarting.
			speedUpDownFlag = speedUpDownFlag == -1 ? 1 : -1;
			speedOver = 0;
		}else{
			speedUpDownFlag = 0;
			// Negative when the drag went backward, so the fling then pushes the train backward.
			speedOver = measureSpeed;
		}
		status = 0;
	}

	void Update () {
		// Update has no case for -1 or 1, so nothing moves before Init or while a car is pressed
		// without being dragged.
		switch(status){
			case 0:
				//通常送り
				speedMax = trainMoveLengthPerSec;
				switch(speedUpDownFlag){
					case 0:
						speed = speedMax;
						break;
					case 1:
						// Full speed is reached when speedUpDownTime hits 1, that is after
						// _SpeedAcceleration seconds.
						speedUpDownTime += Time.deltaTime / _SpeedAcceleration;
						speed = Mathf.Lerp(0, speedMax, speedUpDownTime);
						if(speedUpDownTime >= 1)
							speedUpDownFlag = 0;
						break;
					case -1:
						speedUpDownTime += Time.deltaTime / _SpeedDeceleration;
						speed = Mathf.Lerp(speedMax, 0, speedUpDownTime);
						// speedUpDownTime times _SpeedDeceleration is the number of seconds since
						// deceleration began.
						if((speedUpDownTime * _SpeedDeceleration) >= _StopTimeLimit){
							speedUpDownFlag = 1;
							speedUpDownTime = 0;
						}
						break;
				}
				if(speedOver != 0){
					// Decays once per frame, so the fling fades faster at higher frame rates;
					// below 0.01 it is cleared.
					speedOver *= 0.9f;
					if(Mathf.Abs(speedOver) <= 0.01f)
						speedOver = 0;
				}
				
				setPos((speed + speedOver) * Time.deltaTime, false);

				break;

			case 10:
				// Finger speed for this frame: distance since the last frame divided by deltaTime,
				// or 0 if the finger has not moved.
				uf = Vector3.Distance(measureV, measureVbk);
				measureVbk = measureV;
				if(uf <= 0){
					measureSpeed = 0;
				}else{
					measureSpeed = uf / Time.deltaTime;
				}
				if(measureStartTime >= 1){
					measureStartTime = 0;
					measureTotalSpeed = 0;
				}
				measureStartTime += Time.deltaTime;
				measureTotalSpeed += uf;
				uf = measureTotalSpeed / measureStartTime;
				if(!isFastSpeed && measureSpeed > trainMoveLengthPerSec * _DragSpeedPer){
					isFastSpeed = true;
					scr.csSoundVoice.PlayLoopOneShot( DragSoundVoiceNo );
				}


				//ドラッグ位置が機関車より後ろなら、後退させる
				if(dragPos < mainPos || (dragPos == mainPos && lengthFromDragPos < lengthFromPos)){
					uf = -10;
					measureSpeed *= -1;
				}else{
					uf = 10;
				}
				// The engine chases dragPos at ten times cruising speed, backward when the target
				// lies behind it; setPos stops it at dragPos so it never overshoots.
				uAdd = trainMoveLengthPerSec * Time.deltaTime * uf;
				setPos(uAdd, true);
				
				break;

			case 99:
				// utm starts at 0, so the train is destroyed 2 s after reaching the end.
				utm += Time.deltaTime;
				if(utm >= 2)
					Destroy(this.gameObject);
				break;
		}

	}

	/// <summary>
	/// Advances the engine by add along the track, holds it at dragPos while dragging, then places
	/// each later car by walking back from the engine. Each car's offset is added once before
	/// placing it and once after. With engine offset 1, coach offset 0.5 and trainDistance 0.2,
	/// cars 1 and 2 sit 1.9 and 3.1 behind the engine.
	/// </summary>
	void setPos(float add, bool isDrag){
		//　0番は機関車とみなして計算する
		//　mainPosの更新と、次の点までの割合 mainPer を lengthFromPos+add により取得する
		for (si = 0; si < totalNum; si++) {
			//確定する車両配置
			if(si == 0){
				mainPos = getPosition(mainPos, ref lengthFromPos, add);
				//ドラッグ中なら差し替える
				if(isDrag){
					if(add > 0){
						if(mainPos > dragPos || (mainPos == dragPos && lengthFromPos > lengthFromDragPos)){
							mainPos = dragPos;
							lengthFromPos = lengthFromDragPos;
						}
					}else{
						if(mainPos < dragPos || (mainPos == dragPos && lengthFromPos < lengthFromDragPos)){
							mainPos = dragPos;
							lengthFromPos = lengthFromDragPos;
						}
					}
				}

				mainPer = lengthFromPos / lengths[mainPos];// 移動さすが確定 //lengths: 路線の各点間長さ 


				spos = mainPos;
				sper = mainPer;
				sdist = trainDistance1 + this.trainDistance;
			}else{
				//2両目以降は、機関車からの距離だけ後ろに置く
				sdist += (si == totalNum - 1 && isUseOfMainAtTheLast ? trainDistance1 : trainDistance2) + this.trainDistance;
				slen = lengthFromPos;

				spos = this.getPosition(mainPos, ref slen, -sdist);
				// Vector3.Lerp clamps sper to 0..1, so a car whose offset runs past the first or
				// last segment sits on that end point.
				sper = slen / lengths[spos];// 移動さすが確定 //lengths: 路線の各点間長さ 
				sdist += (si == totalNum - 1 && isUseOfMainAtTheLast ? trainDistance1 : trainDistance2);
			}

			//　2点で示される線分の上に、移動過程%辺りの座標を得て Set する
			trains[si].position = Vector3.Lerp(points[spos], points[spos + 1], sper);
			//　移動方向に顔を合わせる（ドラッグ中は即座に、自走中は徐々に線分の角度へ向ける）
			trains[si].rotation = isDrag ? Quaternion.Euler(0, 0, degrees[spos]) : Quaternion.RotateTowards(trains[si].rotation, Quaternion.Euler(0, 0, degrees[spos]), trainRollingDegPerSec * Time.deltaTime);

			//最終地点に来たら、終わり
			if(si == totalNum - 1 && spos == endPos && sper >= 1){
				// Only the tail car is checked, so the run ends when the last car reaches the far
				// end of the final segment.
				status = 99;	//終了
			}
		}
	}

	// 指定した点から、指定した長さ移動したpositionを得る
	int getPosition(int p, ref float l, float add){
		// Adds add to the offset l, then walks segment by segment until l fits inside segment p.
		// With lengths 2, 3, 4, p 0, l 1.5 and add 2, l becomes 3.5, passes segment 0 and leaves p
		// 1 with l 1.5. Past the last segment it returns endPos without reducing l; before the
		// start it returns 0 with l negative. The loop is capped at 100000 steps.
		l = l + add;
		for(gBanpei = 0; gBanpei < 100000; gBanpei++){
			if(l >= lengths[p]) {			// １つ先の線分の長さ（p番目とp + 1 番目のベクトル上の距離）を超えれば
				if(p + 1 >= this.maxLineCount - 1) {
					p = endPos;
					return p;
				}
				l = l - lengths[p];			// 現在の番号の線分長 - lengthに足した長さの差分
				p ++;						// 次の線分
			}else if(l < 0){
				if(p - 1 < 0){
					p = 0;
					return p;
				}
				p --;
				l = l + lengths[p];
			}else{
				break;

			}
		}
		return p;
	}


	//指定した車両が、mainPosから軌跡上で何m後ろにいて、どのpositionにいるか得る。
	void getTrainPosLength(int tnum, ref int pos, ref float distance){
		// Repeats setPos's spacing walk to give car tnum's segment and trailing distance; car 0 is
		// the engine itself, with distance 0.
		if(tnum == 0){
			pos = mainPos;
			distance = 0;
			return;
		}
		
		gtDist = trainDistance1 + this.trainDistance;
		for(gti = 1; gti < totalNum; gti++){
			gtDist += (gti == totalNum - 1 && isUseOfMainAtTheLast ? trainDistance1 : trainDistance2) + this.trainDistance;
			gtLen = lengthFromPos;
			pos = this.getPosition(mainPos, ref gtLen, -gtDist);
			if(tnum == gti){
				distance = gtDist;
				return;
			}
			gtDist += (gti == totalNum - 1 && isUseOfMainAtTheLast ? trainDistance1 : trainDistance2);
		}
	}

	// 現在の点とその前後の点から、指定位置に最も近い点を求める。
	void getNear(Vector3 v, ref int p){
		// Moves one step only, to whichever neighbour is closer to v than p itself, so a finger
		// that jumps far needs several calls to catch up. When both neighbours are equally close,
		// the next point wins.
		gnLen = Vector3.Distance(points[p],v);
		gnLen1 = p > 0 ? Vector3.Distance(points[p-1], v) : float.PositiveInfinity;
		gnLen2 = p < maxLineCount-1 ? Vector3.Distance(points[p+1], v) : float.PositiveInfinity;
		if(gnLen1 < gnLen2){
			if(gnLen1 < gnLen){
				gnLen = gnLen1;
				p = p-1;
			}
		}else{
			if(gnLen2 < gnLen){
				gnLen = gnLen2;
				p = p+1;
			}
		}
	}
	//指定した点から、指定した２点間の線分上の最近位置を求め、両端までの距離を得る。
	void getNormalPoint(Vector3 p, Vector3 a, Vector3 b, out float lenXa, out float lenXb)
	{
		// Projects p onto the infinite line through a and b and returns the projected point's
		// distances to a and b. When the projection falls between a and b, the two distances add
		// up to the segment length.
		ab = (b - a).normalized;
		ap = (p - a);
		ax = a + ab * Vector3.Dot(ab, ap);
		lenXa = Vector3.Distance(ax, a);
		lenXb = Vector3.Distance(ax, b);
	}


	//デバッグ用
	void deb(){
		// Passes each track segment to the AndroidInfo debug helpers with a colour cycling through
		// cols, and marks every point in black.
		for(dui = 0; dui < maxLineCount; dui++){
			if(dui > 0){
				AndroidInfo.DebLineP2( points[dui-1], points[dui], cols[dui % cols.Length] );
			}
			AndroidInfo.DebLineP( points[dui], 0.5f, Color.black );
		}
	}
}
