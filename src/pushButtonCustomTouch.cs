/*
 * Button that sends one message on touch and another on release, snapping its scale to pushSize
 * while pressed and back to 1 on release. It has no animation and no state, so each down and up
 * pair triggers both messages.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using PaintCraft.Utils;

public class pushButtonCustomTouch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler{
	public	GameObject	go;							//ターゲットオブジェクト(送信先）
	public	string		pushOnMethod;				//タッチ時
	public	string		pushOffMethod;				//タッチ解除時
	public	string		args;						//引数
	public	float		pushSize;					//サイズの上限


	RectTransform recT;				//参照


	Vector3 sizeF,sizeT;

    void Awake()
	{
		recT	=	GetComponent<RectTransform>();
		sizeF	= Vector3.one;								//オリジナルサイズ
		// pushSize is used as is with no default, so 0 makes the pressed scale zero.
		sizeT	= Vector3.one * pushSize;					//最終サイズ
	}

    public void OnPointerDown(PointerEventData eventData)
    {
		{
			if(args != null && args.Length>0)	go.SendMessage(pushOnMethod,args);
			else								go.SendMessage(pushOnMethod);
		}
		// The scale changes after the message is sent, on the same frame.
		recT.localScale = sizeT;
	}


    public void OnPointerUp(PointerEventData eventData)
    {
		if(args != null && args.Length>0)	go.SendMessage(pushOffMethod,args);
		else								go.SendMessage(pushOffMethod);

		// Restores scale 1, not any scale set earlier in the scene.
		recT.localScale = sizeF;
	}

}
