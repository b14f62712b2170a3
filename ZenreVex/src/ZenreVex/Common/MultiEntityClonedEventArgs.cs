using Common;

namespace ZenreVex.Common
{
    public class MultiEntityClonedEventArgs<T> : ClonedEventArgs<T>
    {
        public MultiEntityClonedEventArgs(T objectToClone, T clon) : base(objectToClone, clon)
        {
        }
    }
}
