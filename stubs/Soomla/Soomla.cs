// Stand-in for the SOOMLA store (not rebuilt): keeps and prints the catalogue it is given; nothing is ever paid.
using System;
using System.Collections.Generic;

namespace Soomla {
	public interface IStoreAssets {
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
		NonConsumableItem[] GetNonConsumableItems();
	}

	public class VirtualItem {
		public readonly string name, description, itemId;
		public VirtualItem(string name, string description, string itemId) { this.name = name; this.description = description; this.itemId = itemId; }
	}

	public class VirtualCurrency : VirtualItem {
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public class VirtualCurrencyPack : VirtualItem {
		/// <summary>
		/// currencyAmount, currencyItemId and purchaseType are dropped here; SOOMLA keeps them on
		/// the pack.
		/// </summary>
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId) { }
	}

	public class VirtualGood : VirtualItem {
		public VirtualGood(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public class NonConsumableItem : VirtualItem {
		public NonConsumableItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) { }
	}

	public class VirtualCategory {
		public VirtualCategory(string name, List<string> itemIds) { }
	}

	public class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType {
		public PurchaseWithMarket(string productId, double price) { }
		public PurchaseWithMarket(MarketItem marketItem) { }
	}

	public class MarketItem {
		public enum Consumable { NONCONSUMABLE, CONSUMABLE, SUBSCRIPTION }
		public MarketItem(string productId, Consumable consumable, double price) { }
	}

	public static class StoreController {
		public static IStoreAssets Assets;
		public static void Initialize(IStoreAssets assets) {
			Assets = assets;
			VirtualItem[][] lists = { assets.GetCurrencies(), assets.GetCurrencyPacks(), assets.GetGoods(), assets.GetNonConsumableItems() };
			foreach (VirtualItem[] list in lists)
				foreach (VirtualItem item in list) Console.WriteLine("[Soomla] " + item.itemId + ": " + item.name);
		}
	}
}
