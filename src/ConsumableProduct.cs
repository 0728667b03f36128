/*
 * A serializable product with an id, a balance and the id of a virtual currency.
 */
using System;

[Serializable]
public class ConsumableProduct
{
    public string id;
    public int balance;
    public string virtualCurrencyID;
}
