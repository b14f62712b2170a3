/*
 * Returns the preferred seat for a table size, or null when there is none.
 */
namespace ZenreVex.Integration
{
    public interface IRoomSettingsProvider
    {
        int? PreferredSeat(int tableSize);
    }
}
