namespace VALROVIA.Persistence
{
    /// <summary>
    /// Turns objects into a serialized form T and back.
    /// </summary>
    public interface ISerializor<T>
    {
        T Serialize(object value);

        TValue Deserialize<TValue>(T data);
    }
}
