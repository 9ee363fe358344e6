/*
 * Forwards pointer down, drag and up events to call_PushBtn by SendMessage, with a screen
 * position. inputter sends Input.mousePosition and falls back to the fixed names MDown, MDrag and
 * MOver unless useOrgMethod is on and the matching name is set. inputterTouchPos sends the event's
 * own position and always uses its configured names.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class inputter : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{

    public GameObject call_PushBtn;

    public bool useOrgMethod;
    public string orgMethod_Down;
    public string orgMethod_Drag;
    public string orgMethod_Over;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (useOrgMethod && orgMethod_Down != null && orgMethod_Down.Length > 0)
        {
            // Input.mousePosition is read at event time as a Vector3, whichever pointer raised the
            // event.
            call_PushBtn.SendMessage(orgMethod_Down, Input.mousePosition);
        }
        else
        {
            call_PushBtn.SendMessage("MDown", Input.mousePosition);
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (useOrgMethod && orgMethod_Drag != null && orgMethod_Drag.Length > 0)
        {
            call_PushBtn.SendMessage(orgMethod_Drag, Input.mousePosition);
        }
        else
        {
            call_PushBtn.SendMessage("MDrag", Input.mousePosition);
        }
    }
    /// <summary>
    /// Pointer up maps to the Over method names.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (useOrgMethod && orgMethod_Over != null && orgMethod_Over.Length > 0)
        {
            call_PushBtn.SendMessage(orgMethod_Over, Input.mousePosition);
        }
        else
        {
            call_PushBtn.SendMessage("MOver", Input.mousePosition);
        }
    }

}

public class inputterTouchPos : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{

    public GameObject call_PushBtn;

    public string orgMethod_Down;
    public string orgMethod_Drag;
    public string orgMethod_Over;

    public void OnPointerDown(PointerEventData eventData)
    {
        // eventData.position is a Vector2 for the pointer that raised this event, so receivers
        // here take a Vector2.
        call_PushBtn.SendMessage(orgMethod_Down, eventData.position);
    }
    public void OnDrag(PointerEventData eventData)
    {
        call_PushBtn.SendMessage(orgMethod_Drag, eventData.position);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        call_PushBtn.SendMessage(orgMethod_Over, eventData.position);
    }
}
