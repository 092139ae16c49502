namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Interface for processing in app purchases through Google Play Store.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// IsValidPurchase checks a sku, and completed purchases arrive through
        /// ProcessCompletedInAppPurchase.
        /// </summary>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
        bool IsValidPurchase(string sku);

        string AndroidPublicKey { get; }
    }
}
