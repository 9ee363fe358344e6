/*
 * World controller for world 1. It loads that world's prefabs on Init and reacts only to Over
 * input. Over casts a 2D ray at the screen point: an object that is hit is sent Touch, and an
 * empty spot gets a new bug.
 */
using UnityEngine;
using System.Collections.Generic;

public class worldCtrl01Bugs : worldCtrlBase {

	GameObject[] prehabs;

	public override void Init(AndroidInfo.ScreenInfo _scr, List<AndroidInfo.workObjs> _wk, Transform _parObj, int _world, soundVoice _sVoice) {
		base.Init(_scr, _wk, _parObj, _world, _sVoice);
		prehabs = AndroidInfo.loadPlayPrehab(world);
	}

	public override void Down(Vector3 v) {
	}

	public override void Drag(Vector3 v) {
	}

	public override void Over(Vector3 v) {
		check(v);
	}

	Ray ray;
	RaycastHit2D hit2d;

	void check(Vector3 v) {
		ray = scrInfo.cam.ScreenPointToRay(v);
		hit2d = Physics2D.Raycast(ray.origin, ray.direction);
		if (hit2d.collider != null) {
			hit2d.collider.gameObject.SendMessage("Touch", SendMessageOptions.DontRequireReceiver);
		} else {
			AndroidInfo.scrPointTo3DPoint(scrInfo, ref v);
			makeChar(v);
		}
	}

	void makeChar(Vector3 v) {
		int cnt = getCharNo();
		checkWorkFileLoad(cnt);
		// type counts from 1 while prehabs counts from 0, and a null prefab slot spawns nothing.
		int kcnt = workfiles[cnt].type - 1;
		if (prehabs[kcnt] == null) {
			return;
		}
		GameObject g = Instantiate(prehabs[kcnt], parObjs, false);
		g.GetComponent<obj1_bug>().Init(scrInfo, workfiles[cnt], userMaterials[cnt], v);
	}
}
