/*
 * A bounded stack built on LinkedList. The newest item sits at the front, and whenever Count
 * exceeds MaxSize, items are dropped from the back. With MaxSize 3, pushing a, b, c, d leaves d,
 * c, b.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace ZenreVex.Common
{
    [Serializable]
    public class StackFixedSize<T> : LinkedList<T>
    {
        private int _maxSize;

        public int MaxSize
        {
            get { return _maxSize; }
            set
            {
                _maxSize = value;

                if (_maxSize <= 0)
                {
                    throw new InvalidOperationException("MaxSize must be positive, non-zero");
                }

                // Lowering MaxSize trims the oldest items at once.
                RemoveOverloadedItems();
            }
        }
        
        public StackFixedSize(int maxSize) 
        {
            MaxSize = maxSize;
        }
        
        public void Push(T instance)
        {
            AddFirst(instance);
            RemoveOverloadedItems();
        }

        private void RemoveOverloadedItems()
        {
            while (Count > _maxSize)
            {
                RemoveLast();
            }    
        }
        
        public T Pop()
        {
            // Throws on an empty stack because First is null, whereas Peek returns default
            // instead.
            var item = First.Value;
            RemoveFirst();
            
            return item;
        }
        
        public T Peek()
        {
            if (First != null)
            {
                return First.Value; 
            }
            
            return default(T);
        }

        protected StackFixedSize(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            throw new NotImplementedException();
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            throw new NotImplementedException();
        }
    }
}
