/*
 * Turns a finger drag into a track and spawns a train that follows it. Down raycasts at the touch
 * point, and if the hit collider's parent carries an obj2_train, the press, drag and release go to
 * that train instead of drawing. Otherwise Drag samples world points into both the points list and
 * the LineRenderer, which are kept the same length. Over stops the drag sound, builds a train from
 * the line, then clears both. The line is extended past the screen edge at each end so the train
 * enters and leaves out of view.
 */
using System.Collections.Generic;
using UnityEngine;
//=====================================================
// 汽車のライン描く
//=====================================================
public class worldCtrl02Train : worldCtrlBase
{
  /// <summary>
  /// Minimum world distance between the last stored point and the touch before the touch is
  /// sampled.
  /// </summary>
  public static float _TrainMoveLength = 0.15f;
  /// <summary>
  /// Doubled and added past the screen edge when the line is extended at each end, so at 3.0 that
  /// is 6 units.
  /// </summary>
  private static float _TrainLength = 3.0f;
  //
  private GameObject[] prehabs;
  private GameObject prehabSenro;
  private LineRenderer lineRend;
  private List<Vector3> points;
  private obj2_train csTrain;
  private Ray ray;
  private RaycastHit2D hit2d;
  /// <summary>
  /// Set on a drawing press so the looping drag sound starts once, on the first sample after the
  /// initial point.
  /// </summary>
  private bool isFirstDrag;
  private Vector3 aV1;
  private Vector3 aV2;
  private int ai;
  private AndroidInfo.lineInfo lst;

  //-----------------------------------------------------------------
  // 初期化
  //-----------------------------------------------------------------
  public override void Init(AndroidInfo.ScreenInfo _scr, List<AndroidInfo.workObjs> _wk, Transform _parObj, int _world, soundVoice _sVoice)
  {
    base.Init(_scr, _wk, _parObj, _world, _sVoice);
    prehabs = AndroidInfo.loadPlayPrehab(world);
    // LineRenderer読み込み
    GameObject aG = (GameObject)Instantiate(Resources.Load("s04_02Train/LineRend"));
    lineRend = aG.GetComponent<LineRenderer>();
    lineRend.positionCount = 0;
    points = new List<Vector3>();
  }

  //-----------------------------------------------------------------
  // ドラッグイベント
  //-----------------------------------------------------------------
  public override void Down(Vector3 v)
  {
    firstPoint(v);
  }
  public override void Drag(Vector3 v)
  {
    addPoint(v);
  }
  public override void Over(Vector3 v)
  {
    over();
  }

  //-----------------------------------------------------------------
  // DOWN
  private void firstPoint(Vector3 v)
  {
    ray = scrInfo.cam.ScreenPointToRay(v);
    hit2d = Physics2D.Raycast(ray.origin, ray.direction);
    // The train component sits on the parent of the hit collider. A hit with no parent leaves
    // csTrain unchanged, which is null once over() has cleared it.
    if (hit2d.collider != null && hit2d.collider.transform.parent != null) {
      csTrain = hit2d.collider.transform.parent.gameObject.GetComponent<obj2_train>();
    }
    if (csTrain != null) {
      // The collider name tells the train which of its parts was touched.
      csTrain.touch(hit2d.collider.name);
    } else {
      isFirstDrag = true;
      addPoint(v);
    }
  }

  //-----------------------------------------------------------------
  // DRAG
  // ポイントを追加する
  private void addPoint(Vector3 v)
  {
    // Converts the screen position to a world point in place, so all distances below are in world
    // units.
    AndroidInfo.scrPointTo3DPoint(scrInfo, ref v);
    if (csTrain != null) {
      csTrain.touchMove(v);
      return;
    }
    // 初ドラッグ
    if (points.Count >= 1) {
      if (isFirstDrag == true) {
        isFirstDrag = false;
        scrInfo.csSoundVoice.PlayLoop(soundVoice.LOOP_SOUND.TRAIN_DRAG);
      }
    }
    // 一定以上動いた場合
    if (points.Count == 0 || Vector3.Distance(points[points.Count - 1], v) >= _TrainMoveLength) {
      // ポイントが2以上の場合は同じ方向へ移動しているなら同ラインにする
      if (points.Count >= 2) {
        // Collinear merge: if the new step's normalized x and y each differ by at most 0.1 from
        // the last segment's, the last point moves instead of a new one being added. For example,
        // a last segment of (1,0) and a new step of (0.995,0.0998) move it, while (0.95,0.31) adds
        // a point.
        ai = points.Count - 1;
        aV1 = (points[ai] - points[ai - 1]).normalized;
        aV2 = (v - points[ai]).normalized;
        if (Mathf.Abs(aV1.x - aV2.x) <= 0.1f && Mathf.Abs(aV1.y - aV2.y) <= 0.1f) {
          points[ai] = v;
          lineRend.SetPosition(ai, v);
          return;
        }
      }
      // 新しい点を追加
      points.Add(v);
      // positionCount is grown before SetPosition so that the new index is valid.
      lineRend.positionCount = points.Count;
      lineRend.SetPosition(points.Count - 1, v);
    }
  }

  //-----------------------------------------------------------------
  // DRAG OVER
  public void over()
  {
    // A drag that began on a train only ends that train's touch, and no line is built.
    if (csTrain != null) {
      csTrain.touchEnd();
      csTrain = null;
      return;
    }
    scrInfo.csSoundVoice.PlayLoopStop();
    //
    makeTrain();
    //
    points.Clear();
    lineRend.positionCount = 0;
  }

  //-----------------------------------------------------------------
  // 汽車を作成する
  private void makeTrain()
  {
    lst = checkLine();
    if (lst == null) {
      return;
    }

    // 作ります！
    int aNum = getCharNo();
    checkWorkFileLoad(aNum);
    // Work file types start at 1, while prehabs is indexed from 0.
    int aType = workfiles[aNum].type - 1;
    if (prehabs[aType] == null) {
      return;
    }
    //
    GameObject aSenro = (GameObject)Instantiate(Resources.Load("s04_02Train/LineSenro"));
    GameObject aG = Instantiate(prehabs[aType], parObjs, false);
    aG.GetComponent<obj2_train>().Init(scrInfo, workfiles[aNum], userMaterials[aNum], lst, aSenro);

    scrInfo.csSoundVoice.PlayVoiceTrains(soundVoice.TRAIN_VOICES.MAKELINE);
  }

  //-----------------------------------------------------------------
  // Lineから車両の基本設定を行う
  private AndroidInfo.lineInfo checkLine()
  {
    int ac = points.Count;
    if (ac < 2) {
      return null;
    }
    lst = new AndroidInfo.lineInfo();
    lst.linePoints = new List<Vector3>();
    lst.lineLength = new List<float>();
    lst.lineDegs = new List<float>();
    //
    int aI = 0;
    Vector3 aMagVec;
    // 始点が必ず画像外になるように始点を決める
    Vector3 aVS = (points[0] - points[1]).normalized;
    Vector3 aVE = (points[ac - 1] - points[ac - 2]).normalized;
    if (aVS.magnitude < 0.0001f) {
      aVS = Vector3.right;
    }
    if (aVE.magnitude < 0.0001f) {
      aVS = Vector3.left;
    }
    aMagVec = points[0];
    // Steps one unit at a time along the start direction until the point leaves the screen
    // rectangle, capped at 10000 steps. It then pushes the point 6 units further so the train
    // starts fully out of view.
    while (aI++ < 10000) {
      aMagVec += aVS;
      if (aMagVec.x < scrInfo.minX
          || aMagVec.x > scrInfo.maxX
          || aMagVec.y < scrInfo.minY
          || aMagVec.y > scrInfo.maxY)
      {
        aMagVec += (aVS * _TrainLength * 2.0f);
        break;
      }
    }
    LineComplement(lst, aMagVec, points[0]);
    // LineComplement adds only its first argument, so this loop adds points[0] through
    // points[ac-2]. The last drawn point and the end extension are added below.
    for (int i = 1; i < ac; i++) {
      LineComplement(lst, points[i - 1], points[i]);
    }
    // 終点
    aMagVec = points[ac - 1];
    aI = 0;
    while (aI++ < 10000) {
      aMagVec += aVE;
      if (aMagVec.x < scrInfo.minX
          || aMagVec.x > scrInfo.maxX
          || aMagVec.y < scrInfo.minY
          || aMagVec.y > scrInfo.maxY)
      {
        aMagVec += (aVE * _TrainLength * 2.0f);
        break;
      }
    }
    LineComplement(lst, points[ac - 1], aMagVec);
    lst.linePoints.Add(aMagVec);

    // Vectorからの角度を調べる
    for (aI = 0; aI < lst.linePoints.Count - 1; aI++) {
      lst.lineDegs.Add(AndroidInfo.getDegXY(lst.linePoints[aI + 1] - lst.linePoints[aI]) - 180.0f);
      lst.lineLength.Add(Vector3.Distance(lst.linePoints[aI + 1], lst.linePoints[aI]));
    }
    lst.lineDegs.Add(lst.lineDegs[lst.lineDegs.Count - 1]);
    lst.lineLength.Add(0);

    return lst;
  }

  //-----------------------------------------------------------------
  // Line補間
  private void LineComplement(AndroidInfo.lineInfo lst, Vector3 v1, Vector3 v2)
  {
    lst.linePoints.Add(v1);
  }
}
