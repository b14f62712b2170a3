/*
 * Works out which tracker's schema a PostgreSQL database holds, and maps between tracker kinds and
 * their service classes. Detection opens a fresh connection for each candidate and asks each
 * service, in a fixed order, to verify the database type; the first one that accepts is returned.
 * A second factory builds the service directly from a known database type. GetSideTracker turns a
 * service back into its tracker name.
 */
using System;
using Common;
using static ZenreVex.Common.LogSessions;
using ZenreVex.Database.Services;
using Npgsql;

namespace ZenreVex.Database
{
    public class SideTrackersHelper
    {
        #region постоянные методы:


        public static ISideTrackerService GetSideTrackerService(ServerConnection sc, string databaseName)
        {
            try
            {
                // A missing database returns null before any connection is opened.
                if (!PgDatabaseHelper.DatabaseExists(databaseName, sc))
                    return null;

                // Order matters. The first candidate whose VerifyDatabaseType accepts the
                // connection wins, so a database that several checks accept resolves to the
                // earliest one: HM2, then HM1, PT4, H2N2 and H2N3.
                ISideTrackerService ist = new HM2Service(databaseName, sc);
                using (NpgsqlConnection conn = sc.Open(databaseName))
                    if (ist.VerifyDatabaseType(conn))
                        return ist;


                ist = new HM1Service(databaseName, sc);
                using (NpgsqlConnection conn = sc.Open(databaseName))
                    if (ist.VerifyDatabaseType(conn))
                        return ist;


                ist = new PT4Service(databaseName, sc);
                using (NpgsqlConnection conn = sc.Open(databaseName))
                    if (ist.VerifyDatabaseType(conn))
                        return ist;


                ist = new H2N2Service(databaseName, sc);
                using (NpgsqlConnection conn = sc.Open(databaseName))
                    if (ist.VerifyDatabaseType(conn))
                        return ist;


                ist = new H2N3Service(databaseName, sc);
                using (NpgsqlConnection conn = sc.Open(databaseName))
                    if (ist.VerifyDatabaseType(conn))
                        return ist;
            }
            catch (Exception e)
            {
                // Any failure while connecting or verifying is logged and gives null, the same
                // result as a database no candidate accepts.
                AutoImport.LogExceptionUnique(string.Format("Can't open connection to side tracker: {0};{1}", sc,
                    databaseName), e);
            }

            return null;
        }

        public static ISideTrackerService GetSideTrackerService(DatabaseTypes dbType, string databaseName, ServerConnection sc)
        {
            switch (dbType)
            {
                case DatabaseTypes.HM2:
                    return new HM2Service(databaseName, sc);
                case DatabaseTypes.HM1:
                    return new HM1Service(databaseName, sc);
                case DatabaseTypes.PT4:
                    return new PT4Service(databaseName, sc);
                case DatabaseTypes.H2N2:
                    return new H2N2Service(databaseName, sc);
                case DatabaseTypes.H2N3:
                    return new H2N3Service(databaseName, sc);
                default:
                    // Any DatabaseTypes value without a case throws rather than returning null.
                    throw new NotSupportedException(dbType.ToString());
            }
        }

        public static string GetSideTracker(ISideTrackerService iSideTrackerService)
        {
            // A null service, which detection returns when nothing matches, gives a null name.
            if (iSideTrackerService == null)
                return null;

            // Exact runtime types are compared, so a type derived from one of these services
            // matches none and reaches the throw.
            Type type = iSideTrackerService.GetType();
            if (type == typeof (HM2Service))
                return SideTrackers.HM2.ToString();

            if (type == typeof (HM1Service))
                return SideTrackers.HM1.ToString();

            if (type == typeof (PT4Service))
                return SideTrackers.PT4.ToString();

            // The H2N2 and H2N3 names are literal strings, while the other names come from
            // SideTrackers member names.
            if (type == typeof (H2N2Service))
                return "H2N2";

            if (type == typeof (H2N3Service))
                return "H2N3";

            throw new NotSupportedException(type.ToString());
        }

        #endregion
    }
}
