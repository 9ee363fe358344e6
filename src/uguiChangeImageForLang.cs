/*
 * Picks the Japanese or English sprite at Awake depending on AndroidInfo.isJapanLang(), hides the
 * Image if that sprite is missing, and sizes the rect from the sprite, optionally scaled to keep
 * the current width or height.
 */
using UnityEngine;
using UnityEngine.UI;

public class uguiChangeImageForLang : MonoBehaviour {
	public	Image		myImage;
	public	Sprite		spJ;
	public	Sprite		spE;
	public	bool		isLengthSustain;
	public	bool		ifSustainWidth;

	// Use this for initialization
	void Awake () {
		if(AndroidInfo.isJapanLang())	myImage.sprite = spJ;
		else							myImage.sprite = spE;
		// A null sprite disables the Image so nothing is drawn.
		if(myImage.sprite == null)
		{
			myImage.enabled = false;
		}
		else
		{
			myImage.enabled = true;
			float	ratio=1;
			// Without isLengthSustain the ratio stays 1 and the rect takes the sprite's own pixel
			// size.
			if(isLengthSustain)
			{
				if(ifSustainWidth)	ratio = myImage.rectTransform.sizeDelta.x / myImage.sprite.rect.width;
				else				ratio = myImage.rectTransform.sizeDelta.y / myImage.sprite.rect.height;
			}
			// For example a current width of 200 with a 100 by 50 sprite and ifSustainWidth gives
			// ratio 2 and size (200,100), keeping the sprite's aspect.
			myImage.rectTransform.sizeDelta = new Vector2( myImage.sprite.rect.width * ratio , myImage.sprite.rect.height * ratio );
		}
		
	}
}
