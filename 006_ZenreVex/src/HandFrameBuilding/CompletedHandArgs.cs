namespace HandFrameBuilding
{
    /// <summary>
    /// No actions or flags; both fields stay null until assigned.
    /// </summary>
    public class CompletedHandArgs
    {
        public global::ActionFiltering.HandState Target;

        public global::Placeholders.TableContext Source;
    }
}
