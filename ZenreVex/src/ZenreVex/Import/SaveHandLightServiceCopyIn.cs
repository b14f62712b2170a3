/*
 * Bulk-writes parsed hands into the handhistory table through a binary COPY, one row per hand. The
 * writes in WriteIntoStream must follow the column order of the COPY statement: date, room, game
 * number, hand text, import number.
 */
using ZenreVex.Common;
using Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using Npgsql;
using NpgsqlTypes;
using System;
using System.Globalization;

namespace ZenreVex.Import
{
    public class SaveHandLightServiceCopyIn : PgCopyIn<HandLightParseResult> 
    {
        private readonly int _lastImportNmb;

        public SaveHandLightServiceCopyIn( int lastImportNmb ) : base(ConfigDbServer.I.ServerConnection, ConfigDbServer.I.DatabaseName, 
                                                          "COPY handhistory(date_played,room_id,gamenumber,hh,last_import_nmb) FROM STDIN BINARY" )
        {
            _lastImportNmb = lastImportNmb;
        }

        protected override void WriteIntoStream( HandLightParseResult hand, NpgsqlBinaryImporter writer )
        {
            // Npgsql writes no Nullable<DateTime>: the date goes as its value, or as null.
            if ( hand.DatePlayed.HasValue )
                writer.Write( hand.DatePlayed.Value, NpgsqlDbType.Timestamp );
            else
                writer.WriteNull();
            // The room value is cast to short to match the smallint column.
            writer.Write( (short)hand.Room, NpgsqlDbType.Smallint );
            writer.Write( hand.GameNumber, NpgsqlDbType.Bigint );
            // Line endings are reduced to LF, and tabs and NUL characters are removed; PostgreSQL
            // text cannot hold NUL characters.
            writer.Write( hand.HH.ToString().Replace("\r\n","\n").Remove( _tabToken ).Remove( "\0" ) , NpgsqlDbType.Text );
            writer.Write( _lastImportNmb, NpgsqlDbType.Integer );
        }

        /// <summary>
        /// The tab as a string, passed to the same Remove call that strips NUL.
        /// </summary>
        private static readonly string _tabToken = '\t'.ToString();
    }
}
