namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Type of native express ad to load via the loader.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// CustomTemplate is the only member and the zero value.
        /// </summary>
        CustomTemplate
    }
}
