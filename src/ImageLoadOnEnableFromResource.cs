/*
 * Does the same delayed, one-shot loading as ImageLoadOnEnable, but through
 * AndroidInfo.getIconImageToSprite; Update does nothing until Init has run.
 */
using UnityEngine;
using UnityEngine.UI;


public class ImageLoadOnEnableFromResource : MonoBehaviour {

	string imgFile;
	bool isMove;
	float tm;
	float moveTime;
	Image myImg;

	public void Init(int i, string s, float timeInterval)
	{
		this.imgFile = s;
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
			AndroidInfo.getIconImageToSprite (this.myImg, this.imgFile);
			// Destroys only this component, leaving the GameObject and its Image in place.
			Destroy (this);
		}
	}
}
