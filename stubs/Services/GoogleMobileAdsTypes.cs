// Stand-in for the Google Mobile Ads plugin's API types that the vendored ad interfaces (src/GoogleMobileAds/Common) name; types only.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}
}
