// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that never takes money: the
// store initializes with the configured products and declines every purchase. Only a caller's own
// PurchaseEventArgs hands a paid purchase to a listener.
using System.Collections.Generic;

namespace UnityEngine.Purchasing;

public enum ProductType { NonConsumable }

public enum PurchaseProcessingResult { Complete, Pending }

public enum InitializationFailureReason { PurchasingUnavailable }

public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }

public class ProductDefinition
{
    public string id;
}

public class Product
{
    public Product(string id) => definition = new ProductDefinition { id = id };

    public ProductDefinition definition { get; }
}

public class PurchaseEventArgs
{
    public PurchaseEventArgs(Product purchasedProduct) => this.purchasedProduct = purchasedProduct;

    public Product purchasedProduct { get; }
}

public interface IExtensionProvider
{
}

public interface IStoreController
{
    void InitiatePurchase(string productId);
}

public interface IStoreListener
{
    void OnInitialized(IStoreController controller, IExtensionProvider extensions);

    void OnInitializeFailed(InitializationFailureReason error);

    PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

    void OnPurchaseFailed(Product i, PurchaseFailureReason p);
}

public class StandardPurchasingModule
{
    public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
}

public class ConfigurationBuilder
{
    internal readonly List<Product> m_Products = new();

    public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

    public ConfigurationBuilder AddProduct(string id, ProductType type)
    {
        m_Products.Add(new Product(id));
        return this;
    }
}

public static class UnityPurchasing
{
    /// <summary>
    /// Calls OnInitialized at once, inside Initialize, with null extensions; Unity IAP reports
    /// initialization later and passes an extension provider.
    /// </summary>
    public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) => listener.OnInitialized(new StoreController { m_Listener = listener, m_Products = builder.m_Products }, null);

    private class StoreController : IStoreController
    {
        public IStoreListener m_Listener;
        public List<Product> m_Products;

        // Unpaid, always.
        public void InitiatePurchase(string productId)
        {
            Product product = m_Products.Find(p => p.definition.id == productId);
            m_Listener.OnPurchaseFailed(product ?? new Product(productId), product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
        }
    }
}
