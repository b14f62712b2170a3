namespace ZenreVex.Common
{
    public interface ICopyable<T>
    {
        /// <summary>
        /// Copies state from obj into this existing instance instead of making a new one.
        /// </summary>
        void CopyFrom(T obj);
    }
}
