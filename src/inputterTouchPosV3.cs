/*
 * Same as the V2 pointer relay, except that the camera used for screen-to-local conversion is set
 * in the inspector instead of being Camera.main. Each pointer event sends the local point to the
 * named method on call_PushBtn.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class inputterTouchPosV3 : MonoBehaviour, IPointerDownHandler,IPointerUpHandler, IDragHandler {
    public	GameObject	call_PushBtn;		//呼び出すゲームオブジェクト
    public	string		orgMethod_Down;		//ゲームオブジェクトが持つメソッド名を指定（PointerDown）
    public	string		orgMethod_Drag;		//ゲームオブジェクトが持つメソッド名を指定（Drag）
    public	string		orgMethod_Over;		//ゲームオブジェクトが持つメソッド名を指定（PointerUp）
    /// <summary>
    /// Leave null for a Screen Space - Overlay canvas, as RectTransformUtility expects, or assign
    /// the canvas camera otherwise.
    /// </summary>
    public	Camera		cam;				//カメラを指定

	RectTransform rec;
	Vector2 v2;

	void Start()
	{
		rec = GetComponent<RectTransform>();
	}

	/// <summary>ポインタを押下した時の処理</summary>
	public void OnPointerDown(PointerEventData eventData) {
		// Uses cam instead of Camera.main, so the conversion matches the canvas that renders this
		// element.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rec, eventData.position, cam, out v2);
        call_PushBtn.SendMessage(orgMethod_Down,v2);		//指定したGoメソッド
    }
	
    /// <summary>ポインタをドラッグした時の処理</summary>
    public void OnDrag(PointerEventData eventData) {
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rec, eventData.position, cam, out v2);
        call_PushBtn.SendMessage(orgMethod_Drag,v2);		//指定したGoメソッド
    }
	
    /// <summary>ポインタを離した時の処理</summary>
    public void OnPointerUp(PointerEventData eventData) {
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rec, eventData.position, cam, out v2);
        call_PushBtn.SendMessage(orgMethod_Over,v2);			//指定したGoメソッド
    }


}
