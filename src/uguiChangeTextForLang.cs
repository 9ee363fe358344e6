/*
 * Sets a Text to the Japanese or English string at Awake depending on AndroidInfo.isJapanLang().
 */
using UnityEngine;
using UnityEngine.UI;

public class uguiChangeTextForLang : MonoBehaviour {
	public	Text		myText;
	public	string		textJ;
	public	string		textE;


	// Use this for initialization
	void Awake () {
		if(AndroidInfo.isJapanLang())	myText.text = textJ;
		else						myText.text = textE;
		// A null or empty string for the chosen language hides the Text component.
		if(string.IsNullOrEmpty(myText.text))	myText.enabled = false;
		else									myText.enabled = true;
		
	}
}
