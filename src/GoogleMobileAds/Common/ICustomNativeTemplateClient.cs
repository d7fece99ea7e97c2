using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Gives access to one custom template native ad, whose assets are read by string key, with
    /// images returned as raw bytes.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Returns the native ad template ID.
        string GetTemplateId();

        // Returns the image corresponding to the given key.
        byte[] GetImageByteArray(string key);

        // Returns all available asset names for this ad.
        List<string> GetAvailableAssetNames();

        // Returns the text corresponding to the given key.
        string GetText(string key);

        // Callback for click.
        void PerformClick(string assetName);

        // Records an impression.
        void RecordImpression();
    }
}
