namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    // Corresponding wrapper class designed to mimic the
    // GADMCustomNativeTemplateAppEventListener in iOS or the
    // CustomTemplateAd.CustomTemplateAdLoadedListener in Android.
    public interface ICustomNativeTemplateClient
    {
        // Returns the templateID associated to the ad.
        string GetTemplateId();

        // The method that returns an image resource as a byte array.
        byte[] GetImageByteArray(string key);

        // Returns the list of names for assets whose values can be accessed.
        List<string> GetAvailableAssetNames();

        // Returns the value of the string field corresponding to the key as a string.
        string GetText(string key);

        // Indicates that a touch occurred on the asset with the assetName.
        void PerformClick(string assetName);

        // Records an impression to the ad server.
        void RecordImpression();
    }
}
