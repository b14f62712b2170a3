/*
 * Wraps an Npgsql reader and its command so that one Dispose releases both, canceling the command
 * when rows are still unread.
 */
using System;
using Npgsql;

namespace Common
{
    public sealed class CancelableDataReaderProxy : IDisposable
    {
        public readonly NpgsqlDataReader Dr;
        private readonly NpgsqlCommand _com;

        public CancelableDataReaderProxy(NpgsqlDataReader dr, NpgsqlCommand com)
        {
            Dr = dr;
            _com = com;
        }

        public void Dispose()
        {
            // Read consumes one row to test for leftovers; if there are any, the command is
            // canceled first so closing need not wait for the remaining rows, and errors from that
            // path are ignored.
            if (Dr.Read())
            {
                try
                {
                    _com.Cancel();
                    _com.Dispose();
                    Dr.Close();
                }
                catch (Exception)
                {

                }
                
            }
            else
            {
                Dr.Close();
                _com.Dispose();
            }
        }
    }
}
