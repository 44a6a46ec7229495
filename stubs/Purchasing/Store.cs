// Stand-in for Unity IAP (UnityEngine.Purchasing): the store's interfaces. The game never
// initialises Unity IAP (StoreManager.IsInitialized starts true), so no store controller is made
// and no purchase goes through it.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason { }

    public enum PurchaseFailureReason { }

    public enum PurchaseProcessingResult
    {
        Complete,
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
    }
}
