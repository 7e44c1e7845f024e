// Stand-in for the app store: it serves the local prices that the scene gives it. Nothing can be
// bought through it.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        public static Dictionary<string, string> prices = new Dictionary<string, string>();

        public static string LocalizedPriceString(string productId)
        {
            return prices[productId];
        }
    }
}
