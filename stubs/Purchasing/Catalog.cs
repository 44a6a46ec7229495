// Stand-in for Unity IAP (UnityEngine.Purchasing): the product catalog - store names,
// per-store ids, the configuration builder and the products the store reports.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable = 1,
    }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    /// <summary>A product's id in each store: <c>new IDs { { "id", GooglePlay.Name } }</c>.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public IDs() { }

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) idByStore[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => idByStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The products to offer (no store reads them).</summary>
    public class ConfigurationBuilder
    {
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            if (string.IsNullOrEmpty(id)) throw new ArgumentException("A product needs an id.", nameof(id));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; }
        /// <summary>No store, so no product was ever bought.</summary>
        public bool hasReceipt { get { return false; } }
    }

    public class ProductCollection
    {
        public Product[] all { get; }
    }
}
