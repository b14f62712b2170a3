/*
 * Checks by room id and game number whether a hand is already in the database, with calls to
 * cancel the running check and to clear a cache.
 */
namespace ZenreVex.Database
{
    public interface ICheckDuplicates
    {
        bool DoesHandsExistsInDb(short roomId, long gamenumber);
        void CancelCommand();
        void ClearCache();
    }
}
