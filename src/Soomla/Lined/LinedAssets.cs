/*
 * Defines the in-app store for Soomla: one coin currency, a 10-coin pack bought through the
 * market, a non-consumable "no_ads" item, and a category that groups the currency and the no-ads
 * IDs. Each getter wraps these static instances in a new array; GetGoods returns an empty one.
 */
using System.Collections.Generic;
using Soomla;

namespace Soomla.Lined 
{
	public class LinedAssets : IStoreAssets 
	{
		/** Static Final Members **/
		public const string COIN_CURRENCY_ITEM_ID = "currency_coin";
		/// <summary>
		/// Used as the item ID and also as the market product ID of the no-ads item.
		/// </summary>
		public const string NO_ADDS_NONCONS_PRODUCT_ID = "no_ads";

		/** Static Members **/
		public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
			"Coins",														// name
			"",																// description
			COIN_CURRENCY_ITEM_ID											// item id
		);
		
		/// <summary>
		/// Buying this pack credits 10 units of the currency whose ID is COIN_CURRENCY_ITEM_ID.
		/// </summary>
		public static VirtualCurrencyPack TEN_COINS_PACK = new VirtualCurrencyPack(
			"10 Coins",														// name
			"A pack of 10 coins",											// description
			"10_coins",														// item id
			10,																// number of currencies in the pack
			COIN_CURRENCY_ITEM_ID,											// the currency associated with this pack
			new PurchaseWithMarket("co.jalmezo.lined.ten_coin_pack", 1.99));	// purchase type
		#region TestGoods
		/// <summary>
		/// A category refers to items by their ID strings, not by their objects.
		/// </summary>
		public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
			"General", new List<string>(new string[] { COIN_CURRENCY_ITEM_ID, NO_ADDS_NONCONS_PRODUCT_ID})
		);
		
		public static NonConsumableItem NO_ADDS_NONCONS = new NonConsumableItem(
			"No Ads",
			"Test purchase of MANAGED item.",
			NO_ADDS_NONCONS_PRODUCT_ID,
			new PurchaseWithMarket(new MarketItem(NO_ADDS_NONCONS_PRODUCT_ID, MarketItem.Consumable.NONCONSUMABLE, 1.99))
		);
		
		#endregion

		public int GetVersion() 
		{
			return 0;
		}

		public VirtualCurrency[] GetCurrencies() 
		{
			return new VirtualCurrency[]{COIN_CURRENCY};
		}
		public VirtualGood[] GetGoods() 
		{
			return new VirtualGood[]{};
		}

		public VirtualCurrencyPack[] GetCurrencyPacks() 
		{
			return new VirtualCurrencyPack[]{TEN_COINS_PACK};
		}

		public VirtualCategory[] GetCategories() 
		{
			return new VirtualCategory[]{GENERAL_CATEGORY};
		}

		public NonConsumableItem[] GetNonConsumableItems() 
		{
			return new NonConsumableItem[]{NO_ADDS_NONCONS};
		}
	}
}
