// Stand-in for Unity IAP (UnityEngine.Purchasing): declarations only. Nothing in the code
// initializes a store, so no listener is ever called and no product exists.
namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
    }

    public interface IExtensionProvider
    {
    }

    public class ProductCollection
    {
        public Product[] all { get; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }

        public string receipt { get; }
    }

    public class ProductDefinition
    {
        public string id { get; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
    }
}

namespace UnityEngine.Purchasing.Security
{
    // The code imports this namespace but uses nothing from it; a namespace exists for `using` only
    // if it holds a type, so this empty one is here for that.
    internal static class NamespacePlaceholder
    {
    }
}
