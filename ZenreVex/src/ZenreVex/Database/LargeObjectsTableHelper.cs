using Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// The table behind PgDatabaseHelper's large objects: protobuf bytes by id.
    /// </summary>
    public static class LargeObjectsTableHelper
    {
        public static void CreateTableIfNotExists()
        {
            "CREATE TABLE IF NOT EXISTS large_objects (id serial PRIMARY KEY, data bytea)".ExecuteNonQuery();
        }
    }
}
