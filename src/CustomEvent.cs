/// <summary>
/// TrueCondition returns whenTrue or whenFalse depending on the flag, the same as the ?: operator.
/// </summary>
public static class CustomEvent
{
    public static T TrueCondition<T>(bool condition, T whenTrue, T whenFalse)
    {
        return condition ? whenTrue : whenFalse;
    }
}
