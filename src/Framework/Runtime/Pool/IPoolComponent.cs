namespace Framework.Runtime.Pool
{
    /// <summary>
    /// Makes the holder object of one named pool (PoolComponent in the scene).
    /// </summary>
    public interface IPoolComponent
    {
        PoolObject CreatePool(string poolName);
    }
}
