// Stand-in for the app store (UnityEngine.Purchasing): every product is offered, and every purchase
// is answered unpaid (PaymentDeclined). Only a test's own call to StoreStandIn.MarkPaid makes a
// product paid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
	// NOT store API: the stand-in's setting and the tests' hook.
	public static class StoreStandIn
	{
		// The price every product shows.
		public static string priceString = "$0.99";
		internal static HashSet<string> paid = new HashSet<string>();

		// For tests only: the store then answers this product paid.
		public static void MarkPaid(string productId) { paid.Add(productId); }

		internal static void Reset()
		{
			paid.Clear();
			priceString = "$0.99";
		}
	}

	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		List<KeyValuePair<string, string>> ids = new List<KeyValuePair<string, string>>();
		public void Add(string id, params string[] stores) { foreach (string s in stores) ids.Add(new KeyValuePair<string, string>(s, id)); }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ConfigurationBuilder
	{
		internal List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string specific = storeIDs.Where(p => p.Key == (Application.platform == RuntimePlatform.Android ? GooglePlay.Name : AppleAppStore.Name)).Select(p => p.Value).FirstOrDefault();
			products.Add(new ProductDefinition { id = id, storeSpecificId = specific ?? id, type = type });
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
		public ProductType type { get; internal set; }
	}

	public class ProductMetadata
	{
		public string localizedTitle { get; internal set; }
		public string localizedPriceString { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
	}

	public class ProductCollection
	{
		internal Product[] products;
		public Product[] all { get { return products; } }
		public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
		public override string ToString() { return purchasedProduct.definition.id; }
	}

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

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store { listener = listener };
			store.products = new ProductCollection
			{
				products = builder.products.Select(d => new Product
				{
					definition = d,
					availableToPurchase = true,
					metadata = new ProductMetadata { localizedTitle = Title(d.id), localizedPriceString = StoreStandIn.priceString }
				}).ToArray()
			};
			// OnInitialized runs within Initialize here, while Unity IAP initializes
			// asynchronously and calls the listener later.
			listener.OnInitialized(store, store);
		}

		// "morty_the_mummy" reads "Morty The Mummy".
		static string Title(string id)
		{
			return string.Join(" ", id.Split('_').Select(w => CultureInfo.InvariantCulture.TextInfo.ToTitleCase(w)));
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			internal IStoreListener listener;
			public ProductCollection products { get; internal set; }

			public void InitiatePurchase(Product product)
			{
				// The listener is answered within InitiatePurchase, and ProcessPurchase's result
				// is ignored, while Unity IAP answers later and keeps a purchase answered Pending
				// until it is confirmed.
				if (StoreStandIn.paid.Contains(product.definition.id)) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

			public void RestoreTransactions(Action<bool> callback)
			{
				// Every product marked paid is replayed, consumables too, while Apple's restore
				// returns only non-consumables and subscriptions.
				foreach (Product p in products.all.Where(p => StoreStandIn.paid.Contains(p.definition.id)))
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
				callback(true);
			}
		}
	}
}
