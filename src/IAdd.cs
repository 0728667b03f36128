/// <summary>
/// A generic contract for anything that accepts items of type T.
/// </summary>
public interface IAdd<T>
{
    void Add(T item);
}
