namespace GoogleMobileAds.Common
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Gives access to a loaded custom native template ad. Image and text assets are looked up by
    /// the names that GetAvailableAssetNames returns.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // templateId string
        string GetTemplateId();

        // byteArray for image asset
        byte[] GetImageByteArray(string key);

        // Returns template available asset names.
        List<String> GetAvailableAssetNames();

        // Returns text asset value of given key.
        String GetText(string key);

        // Assumes that click event should originate from image asset for that template type.
        void PerformClick(string assetName);

        // Tells adloader client to record impression for this ad.
        void RecordImpression();
    }

}
