namespace ZenreVex.Common
{
    /// <summary>
    /// A container whose EntityId refers to an entity of type T.
    /// </summary>
    public interface IMultiEntityContainer<T> : IMultiEntityContainer where T : MultiEntity
    {
    }
}
