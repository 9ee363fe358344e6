// Stand-in for the billing service (in-app purchase of the no-ads pack): the store is ready, answers unpaid, and finds nothing to restore; only a test's own call makes it answer paid.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Valrelio.EduApp35
{
	public class Purchaser : MonoBehaviour
	{
		public const string kProductIDNoadsPack = "noads_pack";

		bool isInitialized;
		bool answerPaid;
		int unlockValue;

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		void Start()
		{
			isInitialized = true;
			Host.Out.WriteLine("store: ready");
			sendToScene("OnIAPReady");
		}

		public bool IsInitialized()
		{
			return isInitialized;
		}

		public string GetPrice(string productId)
		{
			return "¥120";
		}

		public void BuyProductID(string productId)
		{
			if (!answerPaid)
			{
				Host.Out.WriteLine("store: purchase of " + productId + " failed (not paid)");
				sendToScene("OnBuyFailure");
				return;
			}
			answerPaid = false;
			Host.Out.WriteLine("store: purchase of " + productId + " succeeded");
			PlayerPrefs.SetInt(kProductIDNoadsPack, unlockValue);
			PlayerPrefs.Save();
			sendToScene("LockToUnLock");
			sendToScene("OnBuyNoadsPackSuccess");
		}

		public void actionRestorePurchases()
		{
			Host.Out.WriteLine("store: restore found no purchases");
			sendToScene("OnBuyFailure");
		}

		// For tests only: the next BuyProductID succeeds and stores unlockValue (the game's Define.prefValueUnlockInt).
		public void AnswerPaidForTest(int unlockValue)
		{
			answerPaid = true;
			this.unlockValue = unlockValue;
		}

		void sendToScene(string method)
		{
			foreach (GameObject g in SceneManager.GetActiveScene().GetRootGameObjects())
			{
				g.SendMessage(method, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
