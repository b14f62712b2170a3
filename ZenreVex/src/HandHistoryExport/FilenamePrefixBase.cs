using HandModels;

namespace HandHistoryExport
{
    /// <summary>
    /// Writes a hand as hand-history text for the tables of one room; the room's prefix marks the
    /// table names in the text and in the file names the text is saved under.
    /// </summary>
    public abstract class FilenamePrefixBase
    {
        public abstract string FormatHandHistory(HandRecord hand);
    }
}
