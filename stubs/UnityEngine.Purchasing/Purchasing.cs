// Stand-in for Unity IAP: initializes with the added products at once; there is no store, so a purchase is answered unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
	public enum AndroidStore { GooglePlay }
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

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
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }
	public interface IAppleExtensions : IStoreExtension { void RegisterPurchaseDeferredListener(Action<Product> callback); }

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
		public static StandardPurchasingModule Instance() => instance;
		public AndroidStore androidStore => AndroidStore.GooglePlay;
	}

	public class ConfigurationBuilder : IGooglePlayConfiguration
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
		public T Configure<T>() where T : IStoreConfiguration => (T)(IStoreConfiguration)this;
		/// <summary>
		/// The key is dropped here; Unity IAP uses it to verify Google Play purchases on the
		/// device.
		/// </summary>
		void IGooglePlayConfiguration.SetPublicKey(string key) { }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var controller = new StoreController(listener, builder.products.Select(d => new Product(d)).ToArray());
			// This stub reports success before returning and never calls OnInitializeFailed,
			// whereas Unity IAP initializes asynchronously and can fail.
			listener.OnInitialized(controller, controller);
		}
	}

	// The controller handed to the listener; CompleteTestPurchase is for tests only (nothing in the game or host calls it).
	public class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
	{
		public static StoreController Current { get; private set; }
		readonly IStoreListener listener;
		public ProductCollection products { get; }

		internal StoreController(IStoreListener listener, Product[] all)
		{
			this.listener = listener;
			products = new ProductCollection(all);
			Current = this;
		}

		public void InitiatePurchase(Product product) => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);

		public void CompleteTestPurchase(string productId, ProductMetadata metadata)
		{
			Product product = products.all.First(p => p.definition.id == productId);
			product.metadata = metadata;
			// The listener reads product details at initialization, so the store hands it the test's details again first.
			listener.OnInitialized(this, this);
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		T IExtensionProvider.GetExtension<T>() => (T)(IStoreExtension)this;
		/// <summary>
		/// The callback is never stored or called; Unity IAP calls it for a deferred purchase.
		/// </summary>
		void IAppleExtensions.RegisterPurchaseDeferredListener(Action<Product> callback) { }
	}

	public class ProductCollection
	{
		public Product[] all { get; }
		internal ProductCollection(Product[] all) { this.all = all; }
	}

	public class ProductDefinition
	{
		public string id { get; }
		/// <summary>
		/// The product type is dropped, unlike Unity IAP's ProductDefinition, which keeps it.
		/// </summary>
		public ProductDefinition(string id, ProductType type) { this.id = id; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; }
		public string localizedTitle { get; }
		public string localizedDescription { get; }
		public string isoCurrencyCode { get; }
		public decimal localizedPrice { get; }

		public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
		{
			localizedPriceString = priceString;
			localizedTitle = title;
			localizedDescription = description;
			isoCurrencyCode = currencyCode;
			this.localizedPrice = localizedPrice;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; internal set; }
		/// <summary>
		/// Always true here; Unity IAP gives false for products the store did not return.
		/// </summary>
		public bool availableToPurchase => true;
		public string transactionID { get; }
		public string receipt { get; }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata("", definition.id, "", "", 0m);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}
}

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule { }
	public interface IStoreConfiguration { }
	public interface IStoreExtension { }
}
