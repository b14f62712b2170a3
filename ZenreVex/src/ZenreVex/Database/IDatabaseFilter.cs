/*
 * Decides whether a database on a server connection passes a filter.
 */
using Common;

namespace ZenreVex.Database
{
    public interface IDatabaseFilter
    {
        bool HitsFilter(ServerConnection sc, string databaseName);
    }
}
