/*
 * Flashes a UI Image by stepping through a list of durations, then fades it out and deactivates
 * it. Init caches the Image and hides the object, Blink restarts the sequence from opaque white,
 * and Update moves to the next duration each time one elapses. Even steps show white and odd steps
 * show clear, and after the last step the image fades to transparent over clearTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class uguiBlinker : MonoBehaviour {
	/// <summary>
	/// For example {0.2, 0.1, 0.2} shows white 0.2 s, clear 0.1 s, white 0.2 s, then fades.
	/// </summary>
	public	float[]		BlinkAndRestTime;						//点滅時間
	public	float		clearTime;								//消去スピード


	Image		myImg;
	float		utm;
	Color		colT;
	/// <summary>
	/// Current step index; -1 means idle and Update does nothing.
	/// </summary>
	int ui = -1;

	// Use this for initialization
	public void Init () {
		myImg = GetComponent<Image>();
		// Fade target is white with alpha 0, so only transparency changes.
		colT = new Color(1,1,1,0);

		ui = -1;
		gameObject.SetActive(false);
	}

	public void Unset()
	{
		ui = -1;
		gameObject.SetActive(false);
	}

	public void Blink()
	{
		// Init must have run first, since myImg is set there.
		myImg.color = Color.white;
		ui=0;
		utm=0;
		gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		if(ui<0)	return;
		// An empty duration list goes straight to the fade.
		if(ui>=BlinkAndRestTime.Length)
		{
			// utm is reused as fade progress from 0 to 1, reset to 0 when the last step ends.
			utm += Time.deltaTime / clearTime;
			myImg.color = Color.Lerp(Color.white,colT,utm);
			if(utm>=1.0f)
			{
				ui=-1;
				gameObject.SetActive(false);
			}
		}
		else
		{
			utm+= Time.deltaTime;
			// Time left over past a step's length is dropped by the reset to 0.
			if(utm >= BlinkAndRestTime[ui])
			{
				utm = 0;

				ui++;
				// On the last step no color is set; the fade then always starts from opaque white.
				if(ui < BlinkAndRestTime.Length)
				{
					// Odd indices are rest steps, shown as fully clear.
					myImg.color = (ui%2==1) ? Color.clear : Color.white;
				}
			}
		}
	}
}
