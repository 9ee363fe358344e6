/*
 * Shared setup for each world controller. Init picks up to 20 work files, puts the file chosen for
 * play first, and allocates a parallel array of materials that is filled lazily. Subclasses call
 * getCharNo to pick an index, then call checkWorkFileLoad before reading userMaterials at that
 * index. The input handlers are empty hooks for subclasses to override.
 */
using System.Collections.Generic;
using UnityEngine;
//=====================================================
// 各ワールドの基本
//=====================================================
public class worldCtrlBase : MonoBehaviour
{
  private static int _MaxMaterials = 20;
  //
  public AndroidInfo.ScreenInfo scrInfo;
  public List<AndroidInfo.workObjs> workfiles;
  public Transform parObjs;
  public int world;
  // マテリアル参照
  public Material matCharBase;
  public Material[] userMaterials;
  private int firstNo;

  //-----------------------------------------------------------------
  // Initアイテム作成
  //-----------------------------------------------------------------
  public virtual void Init(AndroidInfo.ScreenInfo _scr, List<AndroidInfo.workObjs> _wk, Transform _parObj, int _world, soundVoice _sVoice)
  {
    scrInfo = _scr;
    parObjs = _parObj;
    world = _world;
    scrInfo.csSoundVoice = _sVoice;
    matCharBase = (Material)Resources.Load("matCharBase");
    //
    workfiles = new List<AndroidInfo.workObjs>();
    // -1 means there is no start file. 0 means workfiles[0] must be returned by the next
    // getCharNo.
    firstNo = -1;
    //  スタートしたからやって来た
    int aStartNo = AndroidInfo.getUnoForPlay();
    if (aStartNo != -1) {
      for (int i = 0; i < _wk.Count; i++) {
        if (_wk[i].num == aStartNo) {
          firstNo = 0;
          workfiles.Add(_wk[i]);
          // The start file is removed from _wk so the random pick below cannot add it a second
          // time. The caller's list is emptied at the end of Init.
          _wk.RemoveAt(i);
          break;
        }
      }
    }
    if (_wk.Count > 0) {
      // One slot is reserved for the start file. For example, 30 files with a start file load 19
      // random ones plus that file, 20 in all.
      int aMaxLoad = Mathf.Min(_wk.Count, (firstNo == 0 ? _MaxMaterials - 1 : _MaxMaterials));
      int[] aRandomNums = AndroidInfo.getRandomNums(aMaxLoad);
      for (int i = 0; i < aRandomNums.Length; i++) {
        workfiles.Add(_wk[aRandomNums[i]]);
      }
    }
    _wk.Clear();
    userMaterials = new Material[workfiles.Count];
  }

  //-----------------------------------------------------------------
  // ドラッグイベント
  //-----------------------------------------------------------------
  public virtual void Down(Vector3 v)
  {
  }
  public virtual void Drag(Vector3 v)
  {
  }
  public virtual void Over(Vector3 v)
  {
  }

  //-----------------------------------------------------------------
  // マテリアルが生成済みか
  public void checkWorkFileLoad(int n)
  {
    if (userMaterials[n] == null) {
      var aTex = AndroidInfo.getImageToTexture2D(workfiles[n].fileName);
      // A failed load leaves the slot null, so a later call tries again.
      if (aTex == null) {
        return;
      }
      userMaterials[n] = new Material(matCharBase);
      userMaterials[n].mainTexture = aTex;
    }
  }

  //-----------------------------------------------------------------
  // ランダム値
  public int getCharNo()
  {
    int tmpRet = -1;
    // The start file is returned once, and the stored play number is cleared so it is not forced
    // again.
    if (firstNo != -1 && firstNo < workfiles.Count) {
      tmpRet = firstNo;
      AndroidInfo.setUnoForPlay(-1);
      firstNo = -1;
    } else {
      tmpRet = Random.Range(0, workfiles.Count);
    }
    return tmpRet;
  }
}
