/// <summary>
/// String constants; OnHomeReachFail's value equals its own name.
/// </summary>
public static class konStrings
{
    public const string OnHomeReachFail = "OnHomeReachFail";
}
