using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Debug text on the screen: DispTextAdd appends a line to the Text of the scene object named key.
/// </summary>
public class debugDisp : MonoBehaviour
{
	public static void DispTextAdd(string key, string text)
	{
		GameObject go = GameObject.Find(key);
		if (go == null)
		{
			return;
		}
		Text t = go.GetComponent<Text>();
		if (t == null)
		{
			return;
		}
		t.text = string.IsNullOrEmpty(t.text) ? text : t.text + "\n" + text;
	}
}
