namespace HandFrameBuilding
{
    /// <summary>
    /// No actions or flags; both fields stay null until assigned.
    /// </summary>
    public class CompletedHandArgs
    {
        public global::ActionFiltering.HandState Target;

        public global::Placeholders.TableContext Source;

        public global::ActionFiltering.HandState Hand { get => Target; set => Target = value; }
        public global::ActionFiltering.HandState A => Target;
        public global::Placeholders.TableContext Context { get => Source; set => Source = value; }
        public global::Placeholders.TableContext jik => Source;
    }
}
