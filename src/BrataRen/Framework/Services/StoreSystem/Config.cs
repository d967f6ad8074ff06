/*
 * Subclasses supply the store key and default product array. The lookups here return the first
 * product whose ID or type matches, or null when none does. CheckAndFireFirstPurchase keeps a
 * stored flag, so only the call that finds it unset returns true.
 */
using UnityEngine;

using System;
using System.Linq;

namespace BrataRen.Framework.Services.StoreSystem
{
    [Serializable]
    public abstract class Config
    {
        public abstract string GOOGLE_STOREKEY { get; }
        public abstract Product[] defaultProducts { get; }

        internal Product? GetProductWithID(string id)
        {
            var query = defaultProducts.Where((pd) => pd.id == id);
            // An empty array or no match falls through to null; with several matches, the earliest
            // in array order wins.
            if (query.Count() > 0)
            {
                return query.First();
            }
            return null;
        }

        internal Product? GetProductWithType(int type)
        {
            var query = defaultProducts.Where((pd) => pd.type == type);
            if (query.Count() > 0)
            {
                return query.First();
            }
            return null;
        }

        internal string[] GetProductIDs()
        {
            return defaultProducts.Select((p) => p.id).ToArray();
        }

        internal static bool CheckAndFireFirstPurchase()
        {
            if (!GameServices.GetDB().GetBool(IS_FIRST_PURCHASE_KEY, false))
            {
                // The flag is set before returning true, so later calls return false.
                GameServices.GetDB().SetBool(IS_FIRST_PURCHASE_KEY, true, true);
                return true;
            }
            return false;
        }

        private const string IS_FIRST_PURCHASE_KEY = "purchase_is_first_purchase";
    }
}
