/*
 * A pen-size button. A click sets the shared line scale and stores this button's number through
 * AndroidInfo. At start, the button whose number matches the stored number restores its size.
 */
using UnityEngine;
using PaintCraft.Tools;

public class changePenSize : UnityEngine.MonoBehaviour,
    UnityEngine.EventSystems.IPointerClickHandler
{
    public LineConfig LineConfig;
    public float size;
    public int no;

    // Use this for initialization
    void Start()
    {
        int dno = AndroidInfo.getPenSize();
        // Buttons whose number does not match leave LineConfig.Scale unchanged.
        if (no == dno)
        {
            LineConfig.Scale = size;
        }
    }
    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        LineConfig.Scale = size;
        AndroidInfo.setPenSize(no);
    }
}
