/*
 * Spins every listed transform about its z axis, one full turn per HowManySecRotate360 seconds (4
 * gives 90 degrees a second); isRollRight makes the angle negative.
 */
using UnityEngine;

public class monoRoll : MonoBehaviour {

	public Transform[] rollTargets = null;
	public float HowManySecRotate360;
	public bool isRollRight;

	int ui;

	// Update is called once per frame
	void Update () {
		for(ui=0;ui<rollTargets.Length;ui++) {
			rollTargets[ui].Rotate(0f, 0f,(isRollRight ? -1:1)*360f*Time.deltaTime/HowManySecRotate360);
		}
	}
}
