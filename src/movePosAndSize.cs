/*
 * Lays out one button in a row of buttons, where the selected one is bigger, and animates position
 * and size when the selection changes. Init stores the shared layout values and this button's
 * index, then calls choice with force to snap into place. Later choice calls compute the new
 * target and start a 0.1 s linear blend, which Update applies every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class movePosAndSize : MonoBehaviour {
	RectTransform	myRec;
	Image			myImg;
	int		no;								//自分自身のNo

//↓外部から指定して初期化するもの
	Vector2 basePos;						//動かす領域の開始位置（anchordPos単位）
	Vector2 moveDirection;					//no増加に伴う位置の増加方向（右下・左上なら(-1,-1)）
	Vector2	choiceSize;						//選択しているボタンのサイズ
	Vector2	unChoiceSize;					//非選択しているボタンのサイズ
	float	margin;							//ボタンの間隔（anchordPos）
//↑外部から指定して初期化するもの

	Vector2 myPosNext;						//わたしの次位置
	Vector2 mySizeNext;						//わたしの次サイズ
	Vector2 myPosPrev;						//わたしの前位置
	Vector2 mySizePrev;						//わたしの前サイズ

	bool	isMove;
	float	tm;
	const	float	_AnimeTime = 0.1f;				//移動時間

	/// <summary>
	/// Must run before choice or setColor, because it fetches the RectTransform and Image those
	/// methods use.
	/// </summary>
	public void Init(Vector2 _basePos,Vector2 _moveDirection,Vector2 _choiceSize,Vector2 _unChoiceSize,float _margin,int _no,int choiceNo)
	{
		basePos = _basePos;
		moveDirection = _moveDirection;
		choiceSize = _choiceSize;
		unChoiceSize = _unChoiceSize;
		margin = _margin;
		no = _no;

		myRec	 =	GetComponent<RectTransform>();
		myImg	 =	GetComponent<Image>();

		// Forces the first layout so the button appears in place at once instead of sliding in
		// from where it was.
		choice(choiceNo,true);
		isMove=false;
	}
	public void setColor(Color c)
	{
		myImg.color = c;
	}
	public void choice(int choiceNo,bool isForce)
	{
		// A selected button before this one counts once at full size; for example sizes unselected
		// (100,50), selected (150,75) with no = 3 and choiceNo = 1 give (350,175).
		if(choiceNo<no)	myPosNext = unChoiceSize * (no-1) + choiceSize;
		else			myPosNext = unChoiceSize * no;
		// Adds one margin per earlier button, then applies the direction sign; with margin 10 and
		// direction (1,0) the example above gives x = 380 and y = 0, before basePos is added.
		myPosNext.x = (myPosNext.x + margin * no) * moveDirection.x;
		myPosNext.y = (myPosNext.y + margin * no) * moveDirection.y;
		myPosNext += basePos;
		// Only the button whose index equals choiceNo takes the selected size.
		mySizeNext = choiceNo==no ? choiceSize :  unChoiceSize;

		// Forced layout snaps; otherwise the current values become the start of the blend.
		if(isForce)
		{
			myRec.anchoredPosition	= myPosNext;				//移動
			myRec.sizeDelta			= mySizeNext;				//拡縮
		}
		else
		{
			myPosPrev = myRec.anchoredPosition;					//現在位置
			mySizePrev = myRec.sizeDelta;						//拡縮
			tm=0;
			isMove=true;
		}
	}
	void Update () {
		if(!isMove)	return;
		// Dividing by _AnimeTime makes tm reach 1 after 0.1 seconds.
		tm += Time.deltaTime / _AnimeTime;						//移動経過時間
		// Vector2.Lerp clamps t to 1, so after the blend the button stays at the target even while
		// Update keeps running.
		myRec.anchoredPosition = Vector2.Lerp(myPosPrev,myPosNext,tm);	//移動
		myRec.sizeDelta = Vector2.Lerp(mySizePrev,mySizeNext,tm);	//拡縮
	}
}
