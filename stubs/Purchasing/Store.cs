// Stand-in for Unity IAP (UnityEngine.Purchasing), part 2: the store and its listener. There is no
// store here: every purchase answers UNPAID (OnPurchaseFailed, PaymentDeclined) unless a test has
// set StandInStoreController.TestPaid.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        NoProductsAvailable,
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        ProductUnavailable,
    }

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
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    /// <summary>
    /// The store controller of this build (the host or a test creates it; the game only sees
    /// IStoreController). Initialize reports the builder's products to the listener; InitiatePurchase
    /// answers at once, on the caller's thread.
    /// </summary>
    public sealed class StandInStoreController : IStoreController
    {
        /// <summary>
        /// FOR TESTS ONLY. False (the default): every purchase is declined as unpaid. True: a purchase
        /// of an available product succeeds and goes to the listener's ProcessPurchase. Neither the
        /// game nor the host sets it; a test that sets it must set it back to false.
        /// </summary>
        public static bool TestPaid { get; set; }

        private readonly IStoreListener listener;

        public StandInStoreController(ConfigurationBuilder builder, IStoreListener listener)
        {
            this.listener = listener;
            products = new ProductCollection(builder.Definitions.ConvertAll(d => new Product(d, true)).ToArray());
        }

        public ProductCollection products { get; }

        /// <summary>Calls the listener's OnInitialized, or OnInitializeFailed when there are no products.</summary>
        public void Initialize()
        {
            if (products.all.Length == 0)
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else
                listener.OnInitialized(this, new NoExtensions());
        }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            if (product == null)
            {
                var unknown = new Product(new ProductDefinition(productId, ProductType.Consumable), false);
                listener.OnPurchaseFailed(unknown, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!TestPaid)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            if (product.definition.type == ProductType.NonConsumable) product.hasReceipt = true;
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        private sealed class NoExtensions : IExtensionProvider { }
    }
}
