namespace GoogleMobileAds.Api
{
    // The various native ads formats.
    public enum NativeAdType
    {
        // Corresponds to the Native Custom Template format.
        CustomTemplate,
    }
}
