/*
 * On pointer down, sends pushMethod to go (with args when non-empty) and squashes the button along
 * y over half a sine cycle in Update. It reacts on press and sends no end message. A new press
 * restarts tm from 0 without resetting the scale first.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PushButtonUpDown : MonoBehaviour, IPointerDownHandler
{

    public GameObject go;
    public string pushMethod;
    public string args;
    public float pushSize;
    public float pushEffectTime;

    private bool isMove;
    private RectTransform recT;
    private Vector3 sizeF;
    private Vector3 sizeT;
    private float tm;

    private float effectTime = 0.1f;

    void Awake()
    {
        recT = GetComponent<RectTransform>();

        sizeF = recT.localScale;
        sizeT = sizeF * pushSize;
        // x and z keep the rest scale and only y follows pushSize. For example, a rest scale of
        // (1,1,1) with pushSize 0.8 gives (1,0.8,1).
        sizeT.x = sizeF.x;	//縦方向だけ変化させる
        sizeT.z = sizeF.z;

        if (pushEffectTime > 0.0f)
        {
            effectTime = pushEffectTime;
        }

        isMove = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (args != null && args.Length > 0)
        {
            go.SendMessage(pushMethod, args);
        }
        else
        {
            go.SendMessage(pushMethod);
        }
        tm = 0.0f;
        isMove = true;
    }

    void Update()
    {
        if (!isMove)
        {
            return;
        }

        tm += Mathf.PI * Time.deltaTime / effectTime;

        recT.localScale = Vector3.Lerp(sizeF, sizeT, Mathf.Sin(tm));

        // No explicit reset is needed: Vector3.Lerp clamps t to 0..1, so once sin(tm) turns
        // negative past π the scale is exactly sizeF.
        if (tm >= Mathf.PI)
        {
            isMove = false;
        }
    }
}
