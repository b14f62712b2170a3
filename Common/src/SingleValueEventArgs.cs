/*
 * Event arguments that carry one value of any type, which can be changed after construction.
 */
using System;

namespace Common
{
    public class SingleValueEventArgs<T> : EventArgs
    {
        public T NewValue { get; set; }

        public SingleValueEventArgs(T newValue)
        {
            NewValue = newValue;
        }
    }
}
