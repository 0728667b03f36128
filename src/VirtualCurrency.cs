/*
 * A serializable virtual currency identified only by a string id.
 */
using System;

[Serializable]
public class VirtualCurrency
{
    public string id;
}
