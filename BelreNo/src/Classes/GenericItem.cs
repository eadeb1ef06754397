namespace BelreNo.Classes
{
    /// <summary>
    /// A list row that carries one value, such as a header text.
    /// </summary>
    public class GenericItem<T>
    {
        public T Value { get; }

        public GenericItem(T value)
        {
            Value = value;
        }
    }
}
