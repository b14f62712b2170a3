/*
 * Converts report row titles to strings, with CanConvert to check a title first.
 */
namespace ZenreVex.DataView
{
    public interface IReportRowTitleConverter
    {
        string Convert(object rowTitle);
        bool CanConvert(object rowTitle);
    }
}
