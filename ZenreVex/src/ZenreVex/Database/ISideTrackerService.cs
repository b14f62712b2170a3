/*
 * Reads hand histories from another tracker's database as strings, and checks a Npgsql connection
 * for the expected database type.
 */
using System;
using System.Collections.Generic;
using Npgsql;

namespace ZenreVex.Database
{
    public interface ISideTrackerService
    {
        /// <summary>
        /// All hands can be fetched either in full or only those played on or after a minimum date,
        /// apart from fetching the new ones.
        /// </summary>
        IEnumerable<string> GetNewHands();
        IEnumerable<string> GetAllHands();
        IEnumerable<string> GetAllHands(DateTime minDatePlayed);
        bool VerifyDatabaseType(NpgsqlConnection conn);
    }
}
