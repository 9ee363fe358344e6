/*
 * Relays a UI click to a method on a target object by SendMessage, passing the inspector string as
 * the argument only when it is non-empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class pushButton : MonoBehaviour, IPointerClickHandler{
	public	GameObject	go;							//ターゲットオブジェクト(送信先)
	public	string		pushMethod;					//呼出し先のメソッド
	public	string		args;						//引数

	
	//クリックしたとき
	public void OnPointerClick(PointerEventData eventData)
	{
		// A null or empty args sends the call with no argument.
		if(args != null && args.Length>0)	go.SendMessage(pushMethod,args);
		else								go.SendMessage(pushMethod);
	}
}
