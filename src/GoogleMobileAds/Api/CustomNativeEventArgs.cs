using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Custom native event args.
    /// </summary>
    public class CustomNativeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the native ad.
        /// </summary>
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
