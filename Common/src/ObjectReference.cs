/*
 * A mutable box that lets a value of T be shared and changed through one reference.
 */
namespace Common
{
    public class ObjectReference<T>
    {
        public T Value;

        public ObjectReference(T value)
        {
            Value = value;
        }
    }
}
