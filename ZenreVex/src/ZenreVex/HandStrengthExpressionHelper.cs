/*
 * Evaluates boolean NCalc expressions and memoizes results in two static dictionaries, split by
 * expression length. Four-character input returns true and five-character input returns false
 * without parsing; any other text is lowercased, evaluated once and cached under its original
 * text.
 */
using NCalc;

namespace ZenreVex
{
    public class HandStrengthExpressionHelper
    {
        /// <summary>
        /// Results for expressions of 6 to 25 characters; the dictionary also serves as its own
        /// lock.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, bool> ShortCache = new System.Collections.Generic.Dictionary<string, bool>();

        public static System.Collections.Generic.Dictionary<string, bool> LongCache = new System.Collections.Generic.Dictionary<string, bool>();

        public static bool Evaluate(string expression)
        {
            // A null expression throws here, before any cache is touched.
            if (expression.Length == 4)
                return true;

            if (expression.Length == 5)
                return false;

            // Lookups are made under the cache's lock, so none runs beside a concurrent Add; the
            // key is checked there so each expression is evaluated once. Caches never shrink.
            if (expression.Length <= 25)
            {
                bool shortResult;
                lock (ShortCache)
                {
                    if (!ShortCache.ContainsKey(expression))
                    {
                        // Keys keep the original case, so texts differing only in case get
                        // separate entries; a result Convert.ToBoolean can't convert throws, and
                        // nothing is cached.
                        shortResult = System.Convert.ToBoolean(new Expression(expression.ToLower(), ExpressionOptions.NoCache).Evaluate());
                        ShortCache.Add(expression, shortResult);
                    }
                    else
                        shortResult = ShortCache[expression];
                }

                return shortResult;
            }

            bool result;
            lock (LongCache)
            {
                if (!LongCache.ContainsKey(expression))
                {
                    result = System.Convert.ToBoolean(new Expression(expression.ToLower(), ExpressionOptions.NoCache).Evaluate());
                    LongCache.Add(expression, result);
                }
                else
                    result = LongCache[expression];
            }

            return result;
        }
    }
}
