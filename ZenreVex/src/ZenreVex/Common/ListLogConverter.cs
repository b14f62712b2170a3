/*
 * Formats any IList for logs, one element per line; returns "null" for null and "empty" for a list
 * with no elements.
 */
using System.Collections;
using Common;

namespace ZenreVex.Common
{
    public class ListLogConverter : ILogConverter
    {
        public string Convert(object obj)
        {
            if (obj == null)
            {
                return "null";
            }

            // str stays null only when no element was appended, and that is how an empty list is
            // told apart.
            string str = null;

            foreach (var el in obj.Cast<IList>())
            {
                str += $"{el}\n";
            }

            return str == null ? "empty" : str.CutLastChar();
        }
    }
}
