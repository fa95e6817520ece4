namespace Framework.Runtime
{
    /// <summary>
    /// A pooled object: ReferencePool calls Clear before it hands the object out again.
    /// </summary>
    public interface IReference
    {
        void Clear();
    }
}
