/*
 * A color swatch that reacts to a click. It plays the button sound, passes the swatch's own image
 * color to the s03_controller, and pulses its scale up to pushSize and back over effectTime
 * seconds, with Update driving the pulse.
 */
using UnityEngine;
using UnityEngine.UI;

public class changeColor : UnityEngine.MonoBehaviour,
UnityEngine.EventSystems.IPointerClickHandler
{
    public s03_controller ctrl;
    public float pushSize;
    public float pushEffectTime;

    Image myImg;
    RectTransform recT;
    Vector3 sizeF;
    Vector3 sizeT;
    float PI2 = Mathf.PI * 2.0f;
    float effectTime = 0.1f;
    bool isMove;
    float tm;

    // Use this for initialization
    void Start()
    {
        myImg = gameObject.GetComponent<Image>();
        recT = gameObject.GetComponent<RectTransform>();
        sizeF = Vector3.one;
        // The target of the pulse is a uniform scale, for example 1.2 for pushSize 1.2.
        sizeT = Vector3.one * pushSize;
        // A pushEffectTime of zero or less keeps the 0.1 s default.
        if (pushEffectTime > 0.0f)
        {
            effectTime = pushEffectTime;
        }
        isMove = false;
        recT.localScale = sizeF;
    }
    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        ctrl.PushSound();
        ctrl.setColor(myImg.color);
        // The pulse restarts from normal size, so a click during a running pulse begins a fresh
        // one.
        tm = 0.0f;
        recT.localScale = sizeF;
        isMove = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isMove)
        {
            return;
        }
        // tm runs from 0 to 2π over effectTime. Lerp clamps the sine, so the swatch grows to
        // pushSize and returns during the first half, then holds at normal size while the sine is
        // negative.
        tm += PI2 * Time.deltaTime / effectTime;
        recT.localScale = Vector3.Lerp(sizeF, sizeT, Mathf.Sin(tm));
        // At the end the scale is reset exactly, so rounding in the last frame cannot leave a
        // small offset.
        if (tm >= PI2)
        {
            recT.localScale = sizeF;
            isMove = false;
        }
    }
}
