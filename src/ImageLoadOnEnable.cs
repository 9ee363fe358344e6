/*
 * Waits the delay set by Init, then passes this object's Image and the file name to
 * AndroidInfo.getImageToSprite once and removes itself.
 */
using UnityEngine;
using UnityEngine.UI;


public class ImageLoadOnEnable : MonoBehaviour {

	string imgFile;
	bool isMove;
	float tm;
	float moveTime;
	Image myImg;

	public void Init(int i, string s, float timeInterval)
	{
		this.imgFile = s;
		// Example: i = 3 with timeInterval 0.2 gives a 0.6 s delay; i = 0 loads on the first
		// Update.
		this.moveTime = i * timeInterval;
		this.tm = 0;
		this.myImg = this.GetComponent<Image> ();
		this.isMove = true;
	}

	void Update () {
		if (!this.isMove) {
			return;
		}

		this.tm += Time.deltaTime;

		if (this.tm >= this.moveTime) {
			this.isMove = false;
			AndroidInfo.getImageToSprite (this.myImg, this.imgFile);
			Destroy (this);
		}
	}
}
