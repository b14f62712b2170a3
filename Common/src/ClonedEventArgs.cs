/*
 * Plain data carriers for events. One pairs an object with its clone; the other carries a newly
 * created object and whether it came from cloning.
 */
namespace Common
{
    public class ClonedEventArgs<T>
    {
        public T ObjectToClone;
        public T Clon;

        public ClonedEventArgs(T objectToClone, T clon)
        {
            ObjectToClone = objectToClone;
            Clon = clon;
        }
    }

    public class ObjectCreatedEventArgs<T>
    {
        public T CreatedObject;
        public bool IsCloned;

        public ObjectCreatedEventArgs(T newObj, bool isCloned)
        {
            CreatedObject = newObj;
            IsCloned = isCloned;
        }
    }
}
