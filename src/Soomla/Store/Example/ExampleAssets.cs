/*
 * Defines a Soomla store economy with a single coin currency, six coin packs bought through the
 * market, a single-use gas good bought for 45 coins, and a one-time no-ads good bought through the
 * market. Each getter builds a new array on every call, but the elements are the same static
 * instances. The pack and gas definitions tie back to the currency through the string id
 * "currency_coin". That string must match the id given to COIN_CURRENCY, or those items point at a
 * currency the store never receives.
 */
using UnityEngine;
using Soomla.Store;

namespace Soomla.Store.Example
{
    /// <summary>
    /// This class defines our game's economy, which includes virtual goods and virtual currencies.
    ///
    /// <see cref="IStoreAssets"/>
    /// </summary>
    public class ExampleAssets : IStoreAssets
    {
        /// <summary>
        /// see parent
        /// </summary>
        public int GetVersion()
        {
            // Always returns 0. Nothing in this class changes it when the item definitions below
            // change.
            return 0;
        }

        /// <summary>
        /// see parent
        /// </summary>

        public VirtualCurrency[] GetCurrencies()
        {
            // The only currency. Every pack credits it, and the gas price is charged in it, all by
            // its id string rather than by this object.
            return new VirtualCurrency[]{COIN_CURRENCY};
        }

        /// <summary>
        /// see parent
        /// </summary>
        public VirtualGood[] GetGoods()
        {
            // Gas is a SingleUseVG, so each purchase adds to a balance. No-ads is a LifetimeVG, so
            // it is owned once.
            return new VirtualGood[]{GAS_GOOD, NO_ADS_GOOD};
        }

        /// <summary>
        /// see parent
        /// </summary>
        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            // Six packs in order of size. The last three credit the same 1000 coins at the same
            // listed price as THOUSANDCOIN_PACK.
            return new VirtualCurrencyPack[]{FiveHUNDCOIN_PACK,FIFTHYHUNDCOIN_PACK,THOUSANDCOIN_PACK,FourTHOUSANDCOIN_PACK,SixTHOUSANDCOIN_PACK,EightTHOUSANDCOIN_PACK};
        }

        /// <summary>
        /// see parent
        /// </summary>
        public VirtualCategory[] GetCategories()
        {
            // Returns an empty array rather than null, so code looping over categories gets zero
            // of them, and neither good is placed in a category.
            return new VirtualCategory[]{};
        }


        /** Static Final Members **/

        /** You can keep specific IDs here and use them in the rest of the code **/
        public const string NO_ADS_PRODUCT_ID      = "paid_version";

        /// <summary>
        /// Used by the gas price. The same text is repeated as a literal in COIN_CURRENCY and in
        /// every pack, so changing it here alone would split those references.
        /// </summary>
        public const string COIN_CURRENCY_ITEM_ID = "currency_coin";

        /// <summary>
        /// Each market product id below equals the item id of the pack that uses it. The first
        /// three packs repeat the literal, and the last three pass the constant.
        /// </summary>
        public const string TENCOIN_PACK_PRODUCT_ID =  "500coin";
        public const string HUNDCOIN_PACK_PRODUCT_ID =  "1500coin";
        public const string THOUSANDCOIN_PACK_PRODUCT_ID =  "2500coin";
        public const string FourTHOUSANDCOIN_PACK_PRODUCT_ID =  "4000coin";
        public const string SixTHOUSANDCOIN_PACK_PRODUCT_ID =  "6000coin";
        public const string EightTHOUSANDCOIN_PACK_PRODUCT_ID =  "8000coin";


        /** Virtual Currencies **/
        public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
            "Coin",
            string.Empty,
            "currency_coin"
        );

        /** Virtual Currency Packs **/
        public static VirtualCurrencyPack FiveHUNDCOIN_PACK = new VirtualCurrencyPack(
            "10 Coins",                                    // name
            "A pack of 10 coins",                       // description
            "500coin",                                   // item id
            10,                                           // number of currencies in the pack
            "currency_coin",                             // the currency associated with this pack
            new PurchaseWithMarket(TENCOIN_PACK_PRODUCT_ID, 1000)
            );


        /// <summary>
        /// 100 coins at a listed price of 9000 is 90 per coin, against 1000 / 10 = 100 per coin for
        /// the 10-coin pack.
        /// </summary>
        public static VirtualCurrencyPack FIFTHYHUNDCOIN_PACK = new VirtualCurrencyPack(
            "100 Coins",                                    // name
            "A pack of 100 coins",                       // description
            "1500coin",                                   // item id
            100,                                            // number of currencies in the pack
            "currency_coin",                             // the currency associated with this pack
            new PurchaseWithMarket(HUNDCOIN_PACK_PRODUCT_ID, 9000)
            );

        /// <summary>
        /// 1000 coins at 70000 is 70 per coin, the lowest rate of the six packs.
        /// </summary>
        public static VirtualCurrencyPack THOUSANDCOIN_PACK = new VirtualCurrencyPack(
            "1000 Coins",                                    // name
            "A pack of 1000 coins",                       // description
            "2500coin",                                   // item id
            1000,                                            // number of currencies in the pack
            "currency_coin",                             // the currency associated with this pack
            new PurchaseWithMarket(THOUSANDCOIN_PACK_PRODUCT_ID, 70000)
            );

        /// <summary>
        /// Shares name, description, amount and price with THOUSANDCOIN_PACK. Only the item id and
        /// product id differ.
        /// </summary>
        public static VirtualCurrencyPack FourTHOUSANDCOIN_PACK = new VirtualCurrencyPack(
            "1000 Coins",                                    // name
            "A pack of 1000 coins",                       // description
            FourTHOUSANDCOIN_PACK_PRODUCT_ID,                                   // item id
            1000,                                            // number of currencies in the pack
            "currency_coin",                             // the currency associated with this pack
            new PurchaseWithMarket(FourTHOUSANDCOIN_PACK_PRODUCT_ID, 70000)
            );

        /// <summary>
        /// Also credits 1000 coins for 70000, with its own item and product id.
        /// </summary>
        public static VirtualCurrencyPack SixTHOUSANDCOIN_PACK = new VirtualCurrencyPack(
            "1000 Coins",                                    // name
            "A pack of 1000 coins",                       // description
            SixTHOUSANDCOIN_PACK_PRODUCT_ID,                                   // item id
            1000,                                            // number of currencies in the pack
            "currency_coin",                             // the currency associated with this pack
            new PurchaseWithMarket(SixTHOUSANDCOIN_PACK_PRODUCT_ID, 70000)
            );


        /// <summary>
        /// Also credits 1000 coins for 70000, with its own item and product id.
        /// </summary>
        public static VirtualCurrencyPack EightTHOUSANDCOIN_PACK = new VirtualCurrencyPack(
            "1000 Coins",                                    // name
            "A pack of 1000 coins",                       // description
            EightTHOUSANDCOIN_PACK_PRODUCT_ID,                                   // item id
            1000,                                            // number of currencies in the pack
            "currency_coin",                             // the currency associated with this pack
            new PurchaseWithMarket(EightTHOUSANDCOIN_PACK_PRODUCT_ID, 70000)
            );



        /** Virtual Goods **/
        public static VirtualGood GAS_GOOD = new SingleUseVG(
            "Gas",
            "Increase your car fuel by 1 gallon",
            "gas_fuel",
            new PurchaseWithVirtualItem(COIN_CURRENCY_ITEM_ID, 45));

        /// <summary>
        /// NONCONSUMABLE marks the market product as bought once and kept. Its item id "no_ads"
        /// differs from its product id "paid_version", so lookups by item id and by product id need
        /// different strings.
        /// </summary>
        public static VirtualGood NO_ADS_GOOD = new LifetimeVG(
            "No Ads",                                                   // name
            "No More Ads!",    // description
            "no_ads",                                                   // item id
            new PurchaseWithMarket(new MarketItem(NO_ADS_PRODUCT_ID, MarketItem.Consumable.NONCONSUMABLE, 35000))       // the way this virtual item is purchased
        );
    }
}
