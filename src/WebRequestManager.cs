/// <summary>
/// Maps an int to a bool: zero is false, and any other value is true.
/// </summary>
public static class WebRequestManager
{
    public static bool ToBoolean(int v)
    {
        return v != 0;
    }
}
