// Stand-in for Unity IAP (UnityEngine.Purchasing, .Security), a billing service that can't be had here: it initialises,
// lists the products and answers every purchase as failed (unpaid). Receipts never validate. The store's receipt keys
// (the Tangle classes) are the store's hidden data: these stand-ins hold none.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }
		public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
	}
	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public bool availableToPurchase { get; internal set; } = true;
		public bool hasReceipt => receipt != null;
		public string receipt { get; internal set; }
		public string transactionID { get; internal set; }
	}
	public class ProductCollection
	{
		internal readonly List<Product> list = new List<Product>();
		public Product WithID(string id) => list.FirstOrDefault(p => p.definition.id == id);
		public Product[] all => list.ToArray();
	}
	public class PurchaseEventArgs { public Product purchasedProduct { get; internal set; } }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product p, PurchaseFailureReason r);
	}
	public interface IStoreController { ProductCollection products { get; } void InitiatePurchase(Product p); void InitiatePurchase(string id); }
	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IPurchasingModule { }
	public class StandardPurchasingModule : IPurchasingModule { public static StandardPurchasingModule Instance() => new StandardPurchasingModule(); }

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(IPurchasingModule m, params IPurchasingModule[] more) => new ConfigurationBuilder();
		public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id, type)); return this; }
		/// <summary>
		/// The store-specific ids are ignored, so storeSpecificId always equals id.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, object storeIDs) => AddProduct(id, type);
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new StandInStore(listener);
			foreach (var d in builder.products) store.products.list.Add(new Product { definition = d });
			// OnInitialized runs before Initialize returns and OnInitializeFailed is never called,
			// whereas Unity IAP finishes initialising later and can report failure.
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>The stand-in store: every purchase fails (unpaid).</summary>
	public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;
		public ProductCollection products { get; } = new ProductCollection();
		internal StandInStore(IStoreListener l) { listener = l; }
		public void InitiatePurchase(Product p) => listener.OnPurchaseFailed(p, PurchaseFailureReason.PurchasingUnavailable);
		public void InitiatePurchase(string id) => InitiatePurchase(products.WithID(id));
		public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
		/// <summary>
		/// Restoring always reports false, and ProcessPurchase is never called for an earlier
		/// purchase.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback) => callback(false);
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt { string productID { get; } DateTime purchaseDate { get; } string transactionID { get; } }
	public enum GooglePurchaseState { Purchased, Cancelled, Refunded }
	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; internal set; }
		public DateTime purchaseDate { get; internal set; }
		public string transactionID { get; internal set; }
		public GooglePurchaseState purchaseState { get; internal set; }
		public string purchaseToken { get; internal set; }
	}
	public class AppleInAppPurchaseReceipt : IPurchaseReceipt
	{
		public string productID { get; internal set; }
		public DateTime purchaseDate { get; internal set; }
		public string transactionID { get; internal set; }
		public string originalTransactionIdentifier { get; internal set; }
		public DateTime subscriptionExpirationDate { get; internal set; }
		public DateTime cancellationDate { get; internal set; }
		public int quantity { get; internal set; }
	}
	public class IAPSecurityException : Exception { public IAPSecurityException() { } public IAPSecurityException(string m) : base(m) { } }
	/// <summary>Receipts never validate here: there is no store key to check them with.</summary>
	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }
		public IPurchaseReceipt[] Validate(string receipt) => throw new IAPSecurityException("no store keys in this build");
	}
	/// <summary>The store's hidden Google Play key: not present in this build.</summary>
	public static class GooglePlayTangle { public static byte[] Data() => new byte[0]; }
	/// <summary>The store's hidden Apple root certificate: not present in this build.</summary>
	public static class AppleTangle { public static byte[] Data() => new byte[0]; }
}
