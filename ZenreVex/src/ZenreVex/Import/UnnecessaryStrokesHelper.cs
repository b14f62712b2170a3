namespace ZenreVex.Import
{
    /// <summary>
    /// Hand texts from some sources (888/Pacific, other trackers' databases) carry a line, such as
    /// "#Game No : ...", before the "... Hand History for Game ..." line the parsers expect first.
    /// </summary>
    public static class UnnecessaryStrokesHelper
    {
        private const string HandStart = "Hand History for G";

        public static string RemoveFirstIfUnnecessary(string hh)
        {
            int firstLineEnd = hh.IndexOf('\n');
            if (firstLineEnd < 0 || hh.Substring(0, firstLineEnd).Contains(HandStart))
                return hh;

            string rest = hh.Substring(firstLineEnd + 1);
            int secondLineEnd = rest.IndexOf('\n');
            return (secondLineEnd < 0 ? rest : rest.Substring(0, secondLineEnd)).Contains(HandStart) ? rest : hh;
        }
    }
}
