/*
 * Extract returns a list taken from a given buffer, and Validate judges a single item.
 */
using System.Collections.Generic;

namespace JalriVo.Traffic
{
    public interface ISortedBufferClient<T>
    {
        List<T> Extract(List<T> buffer);

        bool Validate(T item);
    }
}
