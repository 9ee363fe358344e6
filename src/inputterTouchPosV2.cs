/*
 * Turns pointer down, drag and up on a UI element into calls on another GameObject, each carrying
 * the pointer position converted into the element's local rectangle space. Start caches the
 * RectTransform, and every handler converts the screen position with Camera.main and sends it by
 * SendMessage to the method name set in the inspector for that event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Needs a RectTransform on the same object, and an EventSystem in the scene for the handlers to be
/// called.
/// </summary>
public class inputterTouchPosV2 : MonoBehaviour, IPointerDownHandler,IPointerUpHandler, IDragHandler {
    public	GameObject	call_PushBtn;		//呼び出すゲームオブジェクト
    public	string		orgMethod_Down;		//ゲームオブジェクトが持つメソッド名を指定（PointerDown）
    public	string		orgMethod_Drag;		//ゲームオブジェクトが持つメソッド名を指定（Drag）
    public	string		orgMethod_Over;		//ゲームオブジェクトが持つメソッド名を指定（PointerUp）

	/// <summary>
	/// Filled in Start, so pointer events arriving before Start have no rectangle to convert
	/// against.
	/// </summary>
	RectTransform rec;
	/// <summary>
	/// Shared output buffer for the converted point, overwritten by each event before it is sent.
	/// </summary>
	Vector2 v2;

	void Start()
	{
		rec = GetComponent<RectTransform>();
	}

	/// <summary>ポインタを押下した時の処理</summary>
	public void OnPointerDown(PointerEventData eventData) {
		// The bool result is ignored, so if the ray misses the rectangle plane v2 still gets sent.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rec, eventData.position, Camera.main, out v2);
        // SendMessage by default requires a receiver and logs an error when no method of that name
        // exists on call_PushBtn.
        call_PushBtn.SendMessage(orgMethod_Down,v2);		//指定したGoメソッド
    }
	
    /// <summary>ポインタをドラッグした時の処理</summary>
    public void OnDrag(PointerEventData eventData) {
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rec, eventData.position, Camera.main, out v2);
        call_PushBtn.SendMessage(orgMethod_Drag,v2);		//指定したGoメソッド
    }
	
    /// <summary>ポインタを離した時の処理</summary>
    public void OnPointerUp(PointerEventData eventData) {
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rec, eventData.position, Camera.main, out v2);
        call_PushBtn.SendMessage(orgMethod_Over,v2);			//指定したGoメソッド
    }


}
