namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        #pragma warning disable 0618
        CustomTemplate
    }
}
