/*
 * Slides a brush button up or down between two heights and, on selection, makes its brush the
 * current brush in the shared LineConfig. penSelect starts an animated slide that Update carries
 * out. penSelectForce stops any slide and jumps straight to the end position. Start must run
 * before these calls take effect, because it caches the RectTransform and both target positions.
 */
using UnityEngine;
using UnityEngine.UI;
using PaintCraft.Tools;

public class changeBrush : MonoBehaviour
{
    /// <summary>
    /// Seconds for a full slide from 0 to 1. With 0.25, a frame of 0.02 s moves the progress by
    /// 0.08.
    /// </summary>
    static float _MoveSec = 0.25f;
    public LineConfig LineConfig;
    public Brush Brush;
    public Image imgDrawCol;
    public float selectPosY;
    public float unselectPosY;
    RectTransform recT;
    /// <summary>
    /// Slide progress, where 0 is the unselected position and 1 is the selected one.
    /// </summary>
    float fPosZeroOrOne;
    /// <summary>
    /// Slide direction: +1 rises, -1 lowers, and 0 means idle, which makes Update return early.
    /// </summary>
    float fVec;
    Vector2 posOff, posOn;

    // Use this for initialization
    void Start()
    {
        recT = gameObject.GetComponent<RectTransform>();
        fPosZeroOrOne = 0.0f;
        fVec = 0.0f;
        // Both positions keep the current x from the layout and differ only in y.
        posOn = posOff = recT.anchoredPosition;
        posOff.y = unselectPosY;
        posOn.y = selectPosY;
    }
    public void penSelect(bool tf)
    {
        if (tf)
        {
            // The brush is handed over at the start of the slide, not when the slide finishes.
            LineConfig.Brush = Brush;
            fVec = 1.0f;
        }
        else
        {
            fVec = -1.0f;
        }
    }
    public void penSelectForce(bool tf)
    {
        fVec = 0.0f;
        if (tf)
        {
            LineConfig.Brush = Brush;
            fPosZeroOrOne = 1.0f;
            recT.anchoredPosition = posOn;
        }
        else
        {
            fPosZeroOrOne = 0.0f;
            recT.anchoredPosition = posOff;
        }
    }
    public void setColor(Color c)
    {
        if (imgDrawCol != null)
        {
            imgDrawCol.color = c;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (fVec == 0.0f)
        {
            return;
        }
        // For example, at progress 0.5 the button sits halfway between posOff and posOn. Lerp
        // clamps the fraction, so an overshoot in one frame still lands exactly on an end.
        fPosZeroOrOne += fVec / _MoveSec * Time.deltaTime;
        recT.anchoredPosition = Vector2.Lerp(posOff, posOn, fPosZeroOrOne);
        // Clamp at either end and clear the direction so that later frames do nothing until the
        // next select call.
        if (fPosZeroOrOne >= 1.0f)
        {
            fPosZeroOrOne = 1.0f;
            fVec = 0.0f;
        }
        else if (fPosZeroOrOne <= 0.0f)
        {
            fPosZeroOrOne = 0.0f;
            fVec = 0.0f;
        }
    }
}
