/*
 * Base class for buffered bulk writes. Subclasses turn each added object into SQL text appended to
 * BulkStr, and Execute sends the whole accumulated text as one command on a connection from
 * ConnectionProvider. BulkStr also serves as the lock that guards both the buffer and CountAdded,
 * and Add and Execute both take it.
 */
using System;
using System.Text;
using Common;
using static Common.Workflow;
using Npgsql;

namespace ZenreVex.Database
{
    public abstract class DbOperationsCache<T>
    {
        /// <summary>
        /// Number of buffered objects that makes Add trigger Execute; 0 disables this, leaving
        /// flushing to explicit Execute calls.
        /// </summary>
        protected int SaveInterval;
        protected int CountAdded;

        protected DbOperationsCache(int saveInterval = 0)
        {
            this.SaveInterval = saveInterval;
        }

        protected StringBuilder BulkStr = new StringBuilder();
        
        public virtual void Add(T obj)
        {
            try
            {
                lock (BulkStr)
                {
                    this.CountAdded++;
                    GetBulkStr(obj);
                }
                // Checked outside the lock; with SaveInterval 500 the 500th Add runs Execute on
                // the caller's thread. Exceptions from GetBulkStr are logged, not rethrown.
                if (CountAdded >= SaveInterval && SaveInterval != 0)
                    this.Execute();
            }
            catch(Exception ex)
            {
                Logger.Main.LogExceptionUnique("in AddToOpCash", ex);
            }
        }
        public abstract void GetBulkStr(T obj);

        /// <summary>
        /// Takes a snapshot of the query and the count under the lock and clears the buffer, then
        /// runs the command outside the lock so new Adds can continue meanwhile. CountAdded is
        /// lowered by the snapshot count only after the command succeeds, so objects added during
        /// the command stay counted for the next call.
        /// </summary>
        public virtual void Execute()
        {
            string query = null;
            int taken = 0;
            lock (BulkStr)
            {
                if (CountAdded <= 0)
                    return;
                query = this.GetQuery();
                taken = CountAdded;
                BulkStr.Clear();
            }
            try
            {
                using (var conn = ConnectionProvider.GetOpened())
                using (var command = new NpgsqlCommand(query, conn))
                    command.ExecuteNonQuery();

                lock (BulkStr)
                    CountAdded -= taken;
            }
            catch (Exception ex)
            {
                Logger.Main.LogExceptionUnique("in ExecuteOperationCash", ex, "operationCash");
            }
        }

        public abstract string GetQuery();
    }
}
