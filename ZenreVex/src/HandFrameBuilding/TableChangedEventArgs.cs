namespace HandFrameBuilding
{
    /// <summary>
    /// A table's settings as screened anew, with the game number of the dump that showed them.
    /// </summary>
    public class TableChangedEventArgs
    {
        public TableInfo TableInfo;

        public long GameNumber;
    }
}
