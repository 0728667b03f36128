/// <summary>
/// Tells whether a price is paid in real money or in a virtual currency.
/// </summary>
public enum CurrencyType
{
    REAL,
    VIRTUAL
}
