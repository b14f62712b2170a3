using dalbeRel;

namespace ZenreVex
{
    public static class StreetsHelper
    {
        /// <summary>
        /// The later of two streets; a null street counts for nothing, so two nulls give null.
        /// </summary>
        public static Streets? MaxStreet(Streets? first, Streets? second)
        {
            if (first == null) return second;
            if (second == null) return first;
            return first.Value > second.Value ? first : second;
        }
    }
}
