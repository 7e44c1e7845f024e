using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The coin store's prices, as the store gives them in the local currency.
/// </summary>
public class Purchaser : MonoBehaviour
{
    public string price1;
    public string price2;
    public string price3;

    public void GetLocalPrices()
    {
        // The three coin packs.
        price1 = Store.LocalizedPriceString("coins1");
        price2 = Store.LocalizedPriceString("coins2");
        price3 = Store.LocalizedPriceString("coins3");
    }
}
