/*
 * Returns the smallest Count() among the countables that NotNull yields. Any count of 0 or less
 * returns 0 at once, and when nothing is counted the int.MaxValue start is mapped to 0.
 */
using Common;

namespace Placeholders
{
    public static class CounterExtensions
    {
        public static int GetMinimumCount(params ICountable[] objects)
        {
            int num = int.MaxValue;
            foreach (ICountable item in objects.NotNull<ICountable>())
            {
                int count = item.Count();
                if (count <= 0)
                {
                    return 0;
                }
                if (item.Count() < num)
                {
                    num = item.Count();
                }
            }
            if (num == 2147483647)
            {
                return 0;
            }
            return num;
        }
    }
}
