/*
 * On a click, sends pushMethod to go, then pulses the button's scale once and sends endMethod when
 * the pulse ends. OnPointerClick starts the pulse and Update drives it frame by frame through the
 * shared tm and isMove fields. Both messages carry args only when it is non-empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PushButtonCustomList : MonoBehaviour, IPointerClickHandler
{

    public GameObject go;
    public string pushMethod;
    public string endMethod;
    public string args;
    public float pushSize;
    public bool isOnlyPush;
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

        // The rest scale is fixed at one, whatever scale was set in the editor, and pushSize is
        // read only here.
        sizeF = Vector3.one;
        sizeT = Vector3.one * pushSize;

        if (pushEffectTime > 0.0f)
        {
            effectTime = pushEffectTime;
        }

        isMove = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // While a pulse runs, isOnlyPush makes further clicks do nothing; otherwise the message is
        // sent again and the pulse restarts from rest.
        if (isMove)
        {
            if (isOnlyPush)
            {
                return;
            }
        }

        if (args != null && args.Length > 0)
        {
            go.SendMessage(pushMethod, args);
        }
        else
        {
            go.SendMessage(pushMethod);
        }
        recT.localScale = sizeF;
        tm = 0.0f;
        isMove = true;
    }

    void Update()
    {
        if (!isMove)
        {
            return;
        }

        // Half a sine cycle, so the scale goes out to sizeT and back once. For example, with
        // effectTime 0.1 at 60 fps each frame adds about 0.52, so π is reached after about 6 frames.
        tm += Mathf.PI * Time.deltaTime / effectTime;

        recT.localScale = Vector3.Lerp(sizeF, sizeT, Mathf.Sin(tm));

        // The end message is skipped when go is null or endMethod is empty.
        if (tm >= Mathf.PI)
        {
            recT.localScale = sizeF;
            if (go != null)
            {
                if (endMethod != null && endMethod.Length > 0)
                {
                    if (args != null && args.Length > 0)
                    {
                        go.SendMessage(endMethod, args);
                    }
                    else
                    {
                        go.SendMessage(endMethod);
                    }
                }
            }

            isMove = false;
        }
    }
}
