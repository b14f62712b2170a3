namespace HandFrameBuilding
{
    /// <summary>
    /// One seat of a seat snapshot: its number, the dealer flag and the stack (null when none was
    /// read).
    /// </summary>
    public class a
    {
        public int iwg;
        public bool b;
        public double? iwh;
    }
}
