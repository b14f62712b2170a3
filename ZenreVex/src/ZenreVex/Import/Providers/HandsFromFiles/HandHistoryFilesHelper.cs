/*
 * Checks case-insensitively whether a file name ends in .txt or .xml.
 */
using ZenreVex.Poker;

namespace ZenreVex.Import.Providers.HandsFromFiles
{
    public class HandHistoryFilesHelper
    {
        public static bool HasHandHistoryFileExtension(string file)
        {
            return file.ToLower().EndsWith(".txt") || file.ToLower().EndsWith(".xml");
        }
    }
}
