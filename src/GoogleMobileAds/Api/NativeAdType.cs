namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Contains values for for native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Indicates the native ad type is a custom template.
        /// </summary>
        CustomTemplate,
    }
}
