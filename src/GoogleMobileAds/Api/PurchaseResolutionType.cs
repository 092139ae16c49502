namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Details on resolution of a custom in app purchase request.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Failure is the zero value, so an unset resolution reads as Failure.
        /// </summary>
        Failure,
        Success,
        Cancelled,
        InvalidProduct,
    }
}
