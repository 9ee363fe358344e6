/*
 * Keeps the drawing color in LineConfig and the stored palette color equal. Start reapplies the
 * stored color, and setPallete updates both.
 */
using UnityEngine;
using PaintCraft.Tools;

public class palleteCtrl : MonoBehaviour {
    public LineConfig LineConfig;

    // Use this for initialization
    void Start ()
    {
        Color c = AndroidInfo.getPalleteColor();
        setPallete(c);
	}

    public void setPallete(Color c)
    {
        LineConfig.Color.Color = c;
        AndroidInfo.setPalleteColor(c);
    }
}
