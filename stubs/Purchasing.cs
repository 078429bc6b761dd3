// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Security): not the real SDK; a store on
// this machine that lists the products the game configured and takes no money. Every purchase answers unpaid
// (OnPurchaseFailed) unless a test's own call (StandInStore.DeliverReceiptForNextPurchase) makes it deliver a
// receipt, and that receipt is a plain unsigned string. Prices are unknown (0, no currency) unless a test sets one.
// There is no key: the tangles hold no key data, and CrossPlatformValidator refuses every receipt.
using System;
using System.Collections;
using System.Collections.Generic;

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
		void InitiatePurchase(string productId);
	}

	public interface IExtensionProvider
	{
	}

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, UserCancelled, Unknown }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public enum ProductType { Consumable, NonConsumable, Subscription }

	public class ProductMetadata
	{
		readonly string productId;

		internal ProductMetadata(string productId) { this.productId = productId; }

		// Read from the store each time, so a price a test sets shows on products already listed.
		public decimal localizedPrice { get { return StandInStore.PriceOf(productId).price; } }
		public string isoCurrencyCode { get { return StandInStore.PriceOf(productId).currency; } }
	}

	public class Product
	{
		internal Product(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
			metadata = new ProductMetadata(id);
		}

		public string id { get; }
		public ProductType type { get; }
		public ProductMetadata metadata { get; }
		public string receipt { get; internal set; }
		public bool hasReceipt { get { return receipt != null; } }
	}

	public class ProductCollection
	{
		readonly List<Product> list;

		internal ProductCollection(List<Product> list) { this.list = list; }

		public Product[] all { get { return list.ToArray(); } }

		public Product WithID(string id)
		{
			return list.Find(p => p.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }

		public Product purchasedProduct { get; }
	}

	public class StandardPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		StandardPurchasingModule() { }

		public static StandardPurchasingModule Instance() { return instance; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();

		ConfigurationBuilder() { }

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public void AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.RemoveAll(p => p.id == id);
			products.Add(new Product(id, type));
		}
	}

	// The product's id in each store (store name -> id); this one store does not look at them.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, string store) { byStore[store] = id; }

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			List<Product> listed = new List<Product>(builder.products);
			Console.WriteLine("[store] initializing with " + listed.Count + " product(s)");
			Host.After(0f, () => {
				if (listed.Count == 0) {
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
					return;
				}
				StandInController controller = new StandInController(listener, new ProductCollection(listed));
				listener.OnInitialized(controller, controller);
			});
		}
	}

	sealed class StandInController : IStoreController, IExtensionProvider
	{
		readonly IStoreListener listener;

		internal StandInController(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		public ProductCollection products { get; }

		public void InitiatePurchase(string productId)
		{
			Product product = products.WithID(productId);
			if (product == null) {
				Console.WriteLine("[store] no such product: " + productId);
				Host.After(0f, () => listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable));
				return;
			}
			string receipt = StandInStore.TakeReceipt(productId);
			if (receipt == null) {
				Console.WriteLine("[store] purchase of " + productId + ": unpaid");
				Host.After(0f, () => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
				return;
			}
			Console.WriteLine("[store] purchase of " + productId + ": receipt delivered");
			Host.After(0f, () => {
				product.receipt = receipt;
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			});
		}
	}

	// Test hooks of the store stand-in; cleared by Host.Reset.
	public static class StandInStore
	{
		static bool deliverNext;
		static int transactions;
		static readonly Dictionary<string, (decimal price, string currency)> prices = new Dictionary<string, (decimal, string)>();
		static readonly List<string> purchaseAttempts = new List<string>();

		static StandInStore()
		{
			Host.OnReset += () => {
				deliverNext = false;
				transactions = 0;
				prices.Clear();
				purchaseAttempts.Clear();
			};
		}

		// The product ids of every InitiatePurchase on a listed product, in order.
		public static IReadOnlyList<string> PurchaseAttempts { get { return purchaseAttempts; } }

		// The next purchase delivers a receipt (ProcessPurchase) instead of answering unpaid.
		public static void DeliverReceiptForNextPurchase() { deliverNext = true; }

		public static void SetPrice(string productId, decimal localizedPrice, string isoCurrencyCode)
		{
			prices[productId] = (localizedPrice, isoCurrencyCode);
		}

		internal static (decimal price, string currency) PriceOf(string productId)
		{
			return prices.TryGetValue(productId, out var p) ? p : (0m, "");
		}

		internal static string TakeReceipt(string productId)
		{
			purchaseAttempts.Add(productId);
			if (!deliverNext)
				return null;
			deliverNext = false;
			transactions++;
			return "stand-in store receipt: product " + productId + ", transaction standin-" + transactions
				+ "; unsigned, no money taken";
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException() { }
		public IAPSecurityException(string message) : base(message) { }
	}

	// No key data: the game's obfuscated keys are not part of this project.
	public static class GooglePlayTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}

	public static class AppleTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}

	public class CrossPlatformValidator
	{
		readonly bool hasKey;

		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
			hasKey = (googlePublicKey != null && googlePublicKey.Length > 0) || (appleRootCert != null && appleRootCert.Length > 0);
		}

		// Checks no signature, so it can vouch for no receipt: every one is refused.
		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException(hasKey
				? "stand-in validator checks no signatures: receipt refused"
				: "no key to check the receipt with: receipt refused");
		}
	}
}
