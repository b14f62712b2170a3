/*
 * Wrap-around enumeration over lists: from a start index it visits each element once, going
 * forward or backward and wrapping past either end; it also runs verification over the verifiable
 * live actions in a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalriVo.LiveActions;

namespace JalriVo.Common
{
    public static class ListExtensions
    {
        /// <summary>
        /// Yields list.Count items, counting down from startingIndex and adding Count to negative
        /// indexes. Example: with 4 items and start 1, i runs 1, 0, -1, -2 and yields items 1, 0,
        /// 3, 2.
        /// </summary>
        public static IEnumerable<T> RoundEnumerateBack<T>(this IList<T> list, int startingIndex)
        {
            for (int i = startingIndex; i > (startingIndex - list.Count); i--)
            {
                if (i < 0) yield return list[list.Count + i];
                else yield return list[i];
            }
        }

        public static IEnumerable<T> RoundEnumerateBackNext<T>(this IList<T> list, int startingIndex)
        {
            return RoundEnumerateBack(list, startingIndex - 1);
        }

        /// <summary>
        /// Example: with 4 items and start 2, i runs 2 to 5 and yields items 2, 3, 0, 1; only one
        /// lap of wrapping is handled.
        /// </summary>
        public static IEnumerable<T> RoundEnumerate<T>(this IList<T> list, int startingIndex)
        {
            for (int i = startingIndex; i < list.Count + startingIndex; i++)
            {
                if (i >= list.Count) yield return list[i - list.Count];
                else yield return list[i];
            }
        }

        public static IEnumerable<T> RoundEnumerateNext<T>(this IList<T> list, int startingIndex)
        {
            return RoundEnumerate(list, startingIndex + 1);
        }

        /// <summary>
        /// Runs eagerly because there is no yield, so every Verify call happens before the caller
        /// gets the list back.
        /// </summary>
        public static IEnumerable<T> Verify<T>(this IList<T> list) where T : ILiveAction
        {
            foreach (var naion in list.OfType<IVerifiableLiveAction>())
            {
                naion.Verify();
            }

            return list;
        }
    }
}
