/*
 * Value type describing a purchasable product: its id and type, reward, default price, display
 * texts and whether it is consumable. One constructor builds it from config values; the other
 * overlays a Google Play SKU's id and price text on a config entry. Products sort by their price
 * text parsed as a number.
 */
using System;

using UnityEngine;

using Prime31;

namespace BrataRen.Framework.Services.StoreSystem {

    // Product is a lightweight structure, so make is a struct
    public struct Product : IComparable {
        // identifiers
        public int type;
        public string id;

        // rewards
        public int reward;

        // price in dollar
        public float defaultPrice;

        // localized price in dollar
        public string priceText;

        // localized currency
        public string currencyText;

        // Can be used to purchase & consume multiple times
        public bool isConsumable;

        public Product(String id, int type, float defaultPrice, string currencyText, int reward, bool isConsumable) {
            this.id = id;
            this.type = type;
            this.reward = reward;
            // The display text starts as the default price, so config-built products sort by their
            // default price.
            this.priceText = defaultPrice.ToString();
            this.defaultPrice = defaultPrice;
            this.currencyText = currencyText;
            this.isConsumable = isConsumable;
        }

        public Product(GoogleSkuInfo androidSKU, Product defaultProduct) {
            this.id = androidSKU.productId;
            this.priceText = androidSKU.price;
            this.currencyText = string.Empty;
            this.type = defaultProduct.type;
            this.reward = defaultProduct.reward;
            this.defaultPrice = defaultProduct.defaultPrice;
            this.isConsumable = defaultProduct.isConsumable;
        }

        public void TrackPurchase() {
            // Reports the default price times 100, rounded, rather than the store's price text;
            // for example, 0.99 becomes 99.
            GameServices.GetAnalytics().TrackRevenue(Mathf.RoundToInt(defaultPrice * 100), null);
        }

        /// <summary>
        /// A price text that float.TryParse rejects, such as one with a currency symbol, compares
        /// as 0; a non-Product argument throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj) {
            if (obj == null) return 1;

            Product? otherProduct = obj as Product?;
            if (otherProduct.HasValue) {
                float myPrice = 0f, otherPrice = 0f;
                float.TryParse(this.priceText, out myPrice);
                float.TryParse(otherProduct.Value.priceText, out otherPrice);

                return myPrice.CompareTo(otherPrice);
            }
            else
                throw new ArgumentException("IComparable: Object is not a Product");
        }
    }
}
