/*
 * A palette slot that shows a color and hides itself when the color is fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class colorBtnCtrl : MonoBehaviour {
    public Image myImg;
    public GameObject highlight;
    public GameObject shadow;


    public void setColor(Color c)
    {
        myImg.color = c;
        // Zero alpha marks the slot as empty: the button, its highlight and its shadow are all
        // hidden. Any other alpha shows all three.
        if (c.a == 0.0f)
        {
            gameObject.SetActive(false);
            highlight.SetActive(false);
            shadow.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            highlight.SetActive(true);
            shadow.SetActive(true);
        }
    }
    public Color getColor()
    {
        return myImg.color;
    }
}
