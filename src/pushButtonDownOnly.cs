/*
 * Sends a message to a target object on pointer down only, with an optional string argument.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class pushButtonDownOnly : MonoBehaviour, IPointerDownHandler {
	public	GameObject	go;							//ターゲットオブジェクト(送信先)
	public	string		pushButtonDownMethod;		//呼出し先(下向き時）のメソッド
	public	string		args;						//引数

	void Awake () {
	
	}
	
	//クリックしたとき
	public void OnPointerDown(PointerEventData eventData)
	{
		// An unassigned target or method name makes the press do nothing instead of calling
		// SendMessage.
		if(go==null || pushButtonDownMethod == null || pushButtonDownMethod == string.Empty)	return;
		if(args != null && args.Length>0)	go.SendMessage(pushButtonDownMethod,args);
		else								go.SendMessage(pushButtonDownMethod);
	}

	
}
