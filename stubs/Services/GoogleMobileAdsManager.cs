// Stand-in for the ad service (banner and interstitial ads): no ad network here, so banners are only printed and every interstitial fails to load.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Valrelio.EduApp35
{
	public class GoogleMobileAdsManager : MonoBehaviour
	{
		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		public void ShowBanner()
		{
			Host.Out.WriteLine("ads: banner shown");
		}

		public void HideBanner()
		{
			Host.Out.WriteLine("ads: banner hidden");
		}

		public void ShowInterstitial()
		{
			Host.Out.WriteLine("ads: interstitial failed to load");
			foreach (GameObject g in SceneManager.GetActiveScene().GetRootGameObjects())
			{
				g.SendMessage("AdmobInterstitialFailed", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
