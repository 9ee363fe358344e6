/*
 * Runs the aquarium scene. A timer in Update spawns a creature from a random work file every 0.5
 * to 1.2 seconds while the parent holds 15 or fewer children. Each creature is given this
 * controller, so it can call pleaseCopy to get a duplicate at a given position, rotation and
 * scale. A press only raycasts and sends Touch to the hit object, and drag and release do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
//=====================================================
// 水族館
//=====================================================
public class worldCtrl03Sea : worldCtrlBase
{
  private static int _MaxChilds = 15;
  private static float _CreateCharTimeMin = 0.5f;
  private static float _CreateCharTimeMax = 1.2f;
  //
  private GameObject[] prehabs;
  private Ray ray;
  private RaycastHit2D hit2d;
  /// <summary>
  /// Seconds until the next spawn attempt. Starting at 1 delays the first creature by a second.
  /// </summary>
  private float utm = 1.0f;

  //-----------------------------------------------------------------
  // Initアイテム作成
  //-----------------------------------------------------------------
  public override void Init(AndroidInfo.ScreenInfo _scr, List<AndroidInfo.workObjs> _wk, Transform _parObj, int _world, soundVoice _sVoice)
  {
    base.Init(_scr, _wk, _parObj, _world, _sVoice);
    prehabs = AndroidInfo.loadPlayPrehab(world);
  }

  //-----------------------------------------------------------------
  // ドラッグイベント
  //-----------------------------------------------------------------
  public override void Down(Vector3 v)
  {
    check(v);
  }
  public override void Drag(Vector3 v)
  {
  }
  public override void Over(Vector3 v)
  {
  }

  //-----------------------------------------------------------------
  private void check(Vector3 v)
  {
    ray = scrInfo.cam.ScreenPointToRay(v);
    hit2d = Physics2D.Raycast(ray.origin, ray.direction);
    if (hit2d.collider != null) {
      // DontRequireReceiver lets touches on objects without a Touch method pass without error.
      hit2d.collider.gameObject.SendMessage("Touch", SendMessageOptions.DontRequireReceiver);
    }
  }

  //-----------------------------------------------------------------
  private void makeChar()
  {
    // 作ります！
    int aNum = getCharNo();
    checkWorkFileLoad(aNum);
    int aType = workfiles[aNum].type - 1;
    if (prehabs[aType] == null) {
      return;
    }
    //
    GameObject aG = Instantiate(prehabs[aType], parObjs, false);
    aG.GetComponent<obj3_sea>().Init(scrInfo, workfiles[aNum], userMaterials[aNum], this);
  }

  //-----------------------------------------------------------------
  // コピー
  public void pleaseCopy(AndroidInfo.workObjs wk, Vector3 pos, Quaternion que, Vector3 scale)
  {
    int i;
    int aType = wk.type - 1;
    // Finds the material slot by reference. If wk is not in workfiles, slot 0's material is used.
    int aNum = 0;
    for (i = 0; i < workfiles.Count; i++) {
      if (workfiles[i] == wk) {
        aNum = i;
        break;
      }
    }

    GameObject aG = Instantiate(prehabs[aType], parObjs, false);
    aG.GetComponent<obj3_sea>().Init(scrInfo, wk, userMaterials[aNum], this);
    aG.GetComponent<obj3_sea>().Init2(pos, que, scale);
  }

  //-----------------------------------------------------------------
  // 作成と破棄
  void Update()
  {
    utm -= Time.deltaTime;
    if (utm <= 0) {
      utm = Random.Range(_CreateCharTimeMin, _CreateCharTimeMax);
      // A spawn is still allowed at exactly 15 children, so up to 16 can exist. The timer resets
      // whether or not a creature is made.
      if (parObjs.childCount <= _MaxChilds) {
        makeChar();
      }
    }
  }
}
