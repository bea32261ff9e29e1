/*
 * Stand-in for the Soomla store (billing, a device service): the item classes that ExampleAssets
 * builds, IStoreAssets, and a store that takes the assets at start-up. No game code buys, so it
 * has no purchase.
 */

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class PurchaseType { }

	public class MarketItem
	{
		public enum Consumable { NONCONSUMABLE, CONSUMABLE, SUBSCRIPTION }
		public string productId;
		public Consumable consumable;
		public double price;
		public MarketItem(string productId, Consumable consumable, double price)
		{
			this.productId = productId; this.consumable = consumable; this.price = price;
		}
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;
		public PurchaseWithMarket(string productId, double price) : this(new MarketItem(productId, MarketItem.Consumable.CONSUMABLE, price)) { }
		public PurchaseWithMarket(MarketItem item) { MarketItem = item; }
	}

	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId;
		public int Amount;
		public PurchaseWithVirtualItem(string targetItemId, int amount) { TargetItemId = targetItemId; Amount = amount; }
	}

	public abstract class VirtualItem
	{
		public string Name, Description, ItemId;
		protected VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory { }

	public static class SoomlaStore
	{
		public static IStoreAssets assets;

		public static void Initialize(IStoreAssets storeAssets)
		{
			// Only keeps the assets so they can be read later. The real SoomlaStore.Initialize
			// also loads the items into the store's catalogue and starts the billing service, so
			// nothing here reaches a market.
			assets = storeAssets;
		}
	}
}
