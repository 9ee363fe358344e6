/*
 * Button that sends a message on press, grows with sine easing while held, shrinks back after
 * release and then sends a second message. OnPointerDown sends pushMethod and enters state 1,
 * OnPointerUp switches to state 2, and Update drives the scale from the angle tm running between 0
 * and pi/2 in both directions. When the shrink ends the scale returns to 1, endMethod is sent, the
 * state goes back to 0, and an isOnlyPush button is marked used.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using PaintCraft.Utils;

public class pushButtonCustom : MonoBehaviour, IPointerDownHandler, IPointerUpHandler{
	public	GameObject	go;							//ターゲットオブジェクト(送信先）
	public	string		pushMethod;					//呼出し先のメソッド
	public	string		endMethod;					//呼出し先のメソッド
	public	string		args;						//引数
	public	float		pushSize;					//サイズの上限
	public	bool		isOnlyPush;					//一回しか押せないボタン
	public	float		pushEffectTime;				//エフェクト時間


	private static float _ButtonZoomSize = 1.15f;
	private static float _ButtonEffectTime = 0.15f;

	RectTransform recT;				//参照

	bool isUse;						//当初使用したかどうか

	Vector3 sizeF,sizeT;

	float tm;
	/// <summary>
	/// Only state 0 accepts a new press, so presses during the animation are ignored.
	/// </summary>
	int btnStatus=0;		//0:nop　1:拡張時間待ち　2:終了処理
	float size;
	float effectTime;

	/// <summary>
	/// The scale follows sin(tm) for tm in 0 to pi/2, so the easing covers exactly a quarter wave
	/// from 0 to 1.
	/// </summary>
	float halfPI = Mathf.PI/2.0f;


    void Awake()
	{
		recT	=	GetComponent<RectTransform>();
		// A zero or negative inspector value falls back to the static default, 1.15 times scale or
		// 0.15 seconds.
		size	=	pushSize > 0.0f ? pushSize : _ButtonZoomSize;
		effectTime = pushEffectTime > 0.0f ? pushEffectTime : _ButtonEffectTime;
		sizeT	= Vector3.one * size;						//最終サイズ
		sizeF	= Vector3.one;								//オリジナルサイズ
		isUse	=	false;										//当初使用（未使用）
		btnStatus = 0;

	}

    public void OnPointerDown(PointerEventData eventData)
    {
		if(btnStatus != 0) return;
		// isUse is set only when the shrink finishes, so a one-shot button can be pressed again
		// until then.
		if(isOnlyPush && isUse) return;
		{
			if(args != null && args.Length>0)	go.SendMessage(pushMethod,args);
			else								go.SendMessage(pushMethod);
		}
		// Starts the grow phase from angle 0.
		btnStatus=1;
		tm=0;										//待ち時間
	}


    public void OnPointerUp(PointerEventData eventData)
    {
		if(btnStatus != 1) return;
		// If release comes before any Update has run, tm is still 0 and the shrink branch would
		// never run, leaving the button stuck in state 2; a tiny positive value lets it finish.
		if(tm<=0)	tm = 0.0001f;
		btnStatus=2;
	}


	void Update()
	{
		if(btnStatus==0)	return;
		switch(btnStatus)
		{
			case 1:
				// When fully grown, the button holds size until release.
				if(tm<halfPI)
				{
					// Each frame adds the share of pi/2 that matches the frame time; at 60 fps
					// with 0.15 s that is about 0.175, so growth takes about 9 frames.
					tm += halfPI * Time.deltaTime / effectTime;
					if(tm >= halfPI)
					{
						tm = halfPI;
						recT.localScale = sizeT;
					}
					else {
						// Interpolation factor sin(tm) runs from 0 to 1.
						recT.localScale = Vector3.Lerp(sizeF,sizeT , Mathf.Sin(tm));		//徐々に大きく
					}
				}
				break;
			case 2:
				// The shrink starts from the current angle, so releasing mid-growth reverses
				// without a jump.
				if(tm>0.0f)
				{
					tm -= halfPI * Time.deltaTime / effectTime;
					if(tm<=0.0f)
					{
						recT.localScale = sizeF;
						// endMethod is sent only after the scale is back to 1, at the end of the
						// release animation.
						goMethod();
						btnStatus=0;				//終了
						// Marks a one-shot button as used only after a full press-and-release
						// cycle.
						if(isOnlyPush)				//使用済みフラグ
						{
							isUse=true;
						}
					}
					else {
						recT.localScale = Vector3.Lerp( sizeF,sizeT , Mathf.Sin(tm));		//徐々に小さく
					}
				}
				break;
		}
	}

	void goMethod()
	{
		// Skips the end message when no target or no end method name is set.
		if(go!=null && endMethod !=null && endMethod.Length>0)
		{
			if(args != null && args.Length>0)	go.SendMessage(endMethod,args);
			else								go.SendMessage(endMethod);
		}
	}

}
