/*
 * Enables or disables a pushButtonCustom on the same object and shows the state through the
 * Image's alpha, full or half. Components and the base color are fetched on the first btnSet.
 * isEnable reports the last value set, which is false before any call.
 */
using UnityEngine;
using UnityEngine.UI;

public class imgBtnCtrl : MonoBehaviour
{

    private Image imgBtn;
    private pushButtonCustom csBC;
    private Color col;
    private bool lastEnable;

    private void init()
    {
        imgBtn = GetComponent<Image>();
        csBC = GetComponent<pushButtonCustom>();
        col = imgBtn.color;
        lastEnable = false;
    }

    public void btnSet(bool isEnable)
    {
        if (imgBtn == null)
        {
            init();
        }

        if (isEnable)
        {
            col.a = 1.0f;
            imgBtn.color = col;
            csBC.enabled = true;
        }
        else
        {
            col.a = 0.5f;
            imgBtn.color = col;
            csBC.enabled = false;
        }
        lastEnable = isEnable;
    }

    public bool isEnable()
    {
        return lastEnable;
    }
}
