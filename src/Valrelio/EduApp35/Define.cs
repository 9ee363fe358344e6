namespace Valrelio.EduApp35 {
	public class Define {
		// PlayerPrefs の値: 購入済み (キーは商品ID)
		public const int prefValueUnlockInt = 1;

		// 日時の保存形式 (ToString と TryParseExact で同じ値に戻る)
		public const string dateFormat = "yyyyMMddHHmmss";

		// インタースティシャル広告を呼んだ回数
		public static int howManyCallAdmobInterstitial = 0;
	}
}
