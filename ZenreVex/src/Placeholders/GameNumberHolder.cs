/*
 * Carries the new game number as the argument of TableContext.GameNumberChanged.
 */
namespace Placeholders
{
    public class GameNumberHolder
    {
        public long GameNumber;
    }
}
