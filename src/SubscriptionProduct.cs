/*
 * A serializable subscription with its own id and separate product names for the Apple and Google
 * stores.
 */
using System;

[Serializable]
public class SubscriptionProduct
{
    public string subscriptionID;
    public string productNameAppleSubscription;
    public string productNameGoogleSubscription;
}
