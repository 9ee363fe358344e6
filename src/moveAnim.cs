/*
 * Slides a RectTransform horizontally between the left edge of its parent and the right edge. Init
 * fixes the two end positions and snaps to one of them, Set starts a timed move from wherever the
 * element is now, and Update eases it with Tween until moveSec has passed.
 */
using UnityEngine;
using PaintCraft.Utils;

public class moveAnim : MonoBehaviour {
	public RectTransform recT;				//動領域
	public RectTransform Parent;			//親領域
	public float moveSec;					//UIを一画面移動するのにかかる時間
	public TweenType MovementType;

    float fPosZeroOrOne;
    Vector2 posS,posE,posN,posN2;
	Vector2 vecN;
	bool isMove=false;
	float tm;

	public void Init(bool isStart)
	{
		// The y coordinate is kept from the current position, and only x is set for each end.
		posE = posS = recT.anchoredPosition;
		posS.x=0;
		// The right end aligns the element's right edge with the parent's; for example a parent
		// 1000 wide and an element 300 wide give x = 700.
		posE.x = Parent.sizeDelta.x-recT.sizeDelta.x;
		if(isStart)	recT.anchoredPosition = posS;
		else		recT.anchoredPosition = posE;
		isMove=false;
	}

	public void Set(bool isStart) {
		tm=0;
		// Starts from the current position, so calling Set again mid-move turns back without a
		// jump.
		posN = recT.anchoredPosition;
		posN2 = isStart ? posS : posE;
        vecN = posN2 - posN;
		isMove=true;
	}

	void Update () {
		if(!isMove) return;
		tm+=Time.deltaTime;
		// Once the time is up, it snaps exactly to the target so rounding in the tween leaves no
		// offset.
		if(tm>=moveSec)
		{
			recT.anchoredPosition = posN2;
			isMove=false;
		}
		else
		{
			// Passes start, total offset and duration, so the eased position runs from posN to
			// posN2 over moveSec.
			recT.anchoredPosition = Tween.ChangeVector(tm,posN,vecN,moveSec,MovementType);
		}
	}

}
