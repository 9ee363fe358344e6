/*
 * Keeps this object alive across scene loads and logs each call; PleaseNow and PleaseNever both
 * store 1 under prefKeyPleaseNever and save at once, while PleaseRater only logs.
 */
using UnityEngine;

namespace Valrelio.EduApp35 {
	public class PleaseListener : MonoBehaviour {

		private void Awake(){
			DontDestroyOnLoad(this.gameObject);
		}

		// Use this for initialization
	    void Start () {
	    }

	    // Update is called once per frame
	    void Update () {
	    }

        public void PleaseNow() {
            MyDebug.Log("PleaseNow");

            PlayerPrefs.SetInt("prefKeyPleaseNever", 1); // PleaseNever
            PlayerPrefs.Save();
        }

		public void PleaseRater(){
			MyDebug.Log("PleaseRater");
		}

		public void PleaseNever(){
			MyDebug.Log("PleaseNever");

            PlayerPrefs.SetInt("prefKeyPleaseNever", 1); // PleaseNever
            PlayerPrefs.Save();
		}
    }
}
