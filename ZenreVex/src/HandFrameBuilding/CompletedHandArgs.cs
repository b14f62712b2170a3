/*
 * Carries a hand state and its table context together in one object.
 */
namespace HandFrameBuilding
{
    public class CompletedHandArgs
    {
        public global::ActionFiltering.HandState Hand;

        public global::Placeholders.TableContext Context;
    }
}
