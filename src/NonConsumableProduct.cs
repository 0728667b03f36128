/*
 * A serializable product bought once for a price in real or virtual currency.
 */
using System;

[Serializable]
public class NonConsumableProduct
{
    public string id;
    public CurrencyType currencyType;
    public int price;
    public string virtualCurrencyID;
}
