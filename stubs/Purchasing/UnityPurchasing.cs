// Stand-in for Unity IAP: the store initializes with the products it is given but answers every purchase as
// unpaid (OnPurchaseFailed). Only a test's own call to StoreStandIn.PayNextPurchase makes one purchase succeed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule { }
	public interface IStoreExtension { }
}

namespace UnityEngine.Purchasing
{
	using UnityEngine.Purchasing.Extension;

	public enum ProductType { Consumable }
	public enum InitializationFailureReason { PurchasingUnavailable }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum PurchaseProcessingResult { Complete }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get { return id; } }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		/// <summary>
		/// Always true in this stub, unlike Unity IAP, where it depends on what the store reports
		/// for the product.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();
		public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<string> ids = new List<string>();
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type) { ids.Add(id); return this; }
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StoreStandIn store = new StoreStandIn(listener);
			foreach (string id in builder.ids)
				store.products.all.Add(new Product { definition = new ProductDefinition { id = id }, metadata = new ProductMetadata { localizedPriceString = "-" } });
			// Calls OnInitialized at once, within Initialize, unlike Unity IAP, which reports
			// initialization asynchronously.
			listener.OnInitialized(store, store);
		}
	}

	public class StoreStandIn : IStoreController, IExtensionProvider, IAppleExtensions
	{
		static bool payNext;
		readonly IStoreListener listener;
		readonly ProductCollection _products = new ProductCollection();

		internal StoreStandIn(IStoreListener listener) { this.listener = listener; }

		// For tests only: the next purchase is paid and reaches ProcessPurchase with a Google-style receipt.
		public static void PayNextPurchase() { payNext = true; }

		public ProductCollection products { get { return _products; } }

		public void InitiatePurchase(Product product)
		{
			if (!payNext)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			payNext = false;
			string json = "{\"productId\":\"" + product.definition.id + "\",\"purchaseToken\":\"" + Guid.NewGuid().ToString("N") + "\"}";
			string payload = "{\"json\":" + Quote(json) + ",\"signature\":\"\"}";
			product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\",\"Payload\":" + Quote(payload) + "}";
			listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
		}

		static string Quote(string s) { return System.Text.Json.JsonSerializer.Serialize(s); }

		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

		/// <summary>
		/// Always reports failure, unlike Unity IAP, which asks the App Store to restore purchases.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback) { callback(false); }
	}
}
