namespace GoogleMobileAds.Api
{
    // Ad types that are requested by the publisher.
    public enum NativeAdType
    {
        // Custom template format.
        CustomTemplate
    }
}
