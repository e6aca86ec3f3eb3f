// Stand-in for Unity IAP (UnityEngine.Purchasing, .Extension): the catalog from Resources/IAPProductCatalog,
// initialisation and a store that answers unpaid. Only a test's own call (payForTest) makes a purchase go through.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
	// Catalog file: a JSON array of { "id", "title", "price" }.
	public class ProductCatalogItem { public string id, title, price; }

	public class ProductCatalog
	{
		public ICollection<ProductCatalogItem> allProducts = new List<ProductCatalogItem>();

		public static ProductCatalog LoadDefaultCatalog()
		{
			ProductCatalog catalog = new ProductCatalog();
			TextAsset text = Resources.Load<TextAsset>("IAPProductCatalog");
			if (text != null)
				catalog.allProducts = JsonSerializer.Deserialize<List<ProductCatalogItem>>(text.text, new JsonSerializerOptions { IncludeFields = true });
			return catalog;
		}
	}

	public enum FakeStoreUIMode { StandardUser }

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static StandardPurchasingModule _instance;
		public FakeStoreUIMode useFakeStoreUIMode;
		public static StandardPurchasingModule Instance() { return _instance ??= new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductCatalogItem> products = new List<ProductCatalogItem>();
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
	}

	public static class IAPConfigurationHelper
	{
		public static void PopulateConfigurationBuilder(ref ConfigurationBuilder builder, ProductCatalog catalog)
		{
			builder.products.AddRange(catalog.allProducts);
		}
	}

	public class ProductDefinition { public string id; }
	public class ProductMetadata { public string localizedTitle, localizedPriceString; }

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
	}

	public class ProductCollection
	{
		public Product[] all;
		public Product WithID(string id) { return Array.Find(this.all, p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		internal PurchaseEventArgs(Product p) { this.purchasedProduct = p; }
	}

	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason
	{
		PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
		UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason reason);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product p, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public static class UnityPurchasing
	{
		// Test-only switch: while false (the default) every purchase is declined.
		public static bool payForTest;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			Store store = new Store(listener);
			store.products.all = builder.products.ConvertAll(i => new Product
			{
				definition = new ProductDefinition { id = i.id },
				metadata = new ProductMetadata { localizedTitle = i.title, localizedPriceString = i.price }
			}).ToArray();
			listener.OnInitialized(store, store);
		}

		private class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			private readonly IStoreListener listener;
			public ProductCollection products { get; } = new ProductCollection();
			public Store(IStoreListener listener) { this.listener = listener; }

			/// <summary>
			/// The value ProcessPurchase returns is ignored here, so Pending changes nothing. In
			/// Unity IAP a Pending purchase stays open and is delivered again until it is
			/// confirmed.
			/// </summary>
			public void InitiatePurchase(string productId)
			{
				Product p = this.products.WithID(productId);
				if (p == null)
					this.listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
				else if (!payForTest)
					this.listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
				else
					this.listener.ProcessPurchase(new PurchaseEventArgs(p));
			}

			public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default; }

			// The stand-in keeps no account, so there is nothing to restore.
			public void RestoreTransactions(Action<bool> callback) { callback(true); }
		}
	}
}

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule { }
	public interface IStoreExtension { }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
}
