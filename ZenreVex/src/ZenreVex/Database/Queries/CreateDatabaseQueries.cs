/*
 * Supplies the PostgreSQL text used to create and initialize the statistics database.
 * CreateDatabase makes the database itself. CreateLanguage installs the plpgsql handler, which the
 * functions defined in BuildDatabase are written in. BuildDatabase creates the tables, indexes and
 * upsert functions, and PostBuild then adjusts storage and seeds the key_value settings, so it
 * needs those tables to exist first. UpdateDatabase is the only member that runs anything itself:
 * it alters an existing database through PgDatabaseHelper rather than returning SQL.
 */
using System;
using Common;

namespace ZenreVex.Database.Queries
{
	public class CreateDatabaseQueries
	{
		/// <summary>
		/// The name is wrapped in double quotes with each inner quote doubled, so my"db becomes
		/// "my""db" and is taken as one identifier with its case kept. CONNECTION LIMIT -1 means no
		/// limit on connections.
		/// </summary>
		public static String CreateDatabase(String dbName)
		{
			return $@"
                CREATE DATABASE ""{dbName?.Replace("\"", "\"\"")}"" WITH 
                ENCODING = 'UTF8' TABLESPACE = pg_default 
                CONNECTION LIMIT = -1;";
		}

		/// <summary>
		/// Both statements are unconditional, so PostgreSQL raises an error if the function or the
		/// plpgsql language already exists in the target database.
		/// </summary>
		public static String CreateLanguage()
		{
			return $@"
                CREATE FUNCTION plpgsql_call_handler () RETURNS language_handler
                    AS '$libdir/plpgsql', 'plpgsql_call_handler'
                    LANGUAGE c;

                CREATE TRUSTED PROCEDURAL LANGUAGE plpgsql HANDLER plpgsql_call_handler;";
		}

		/// <summary>
		/// The tables have no foreign keys between them, and players and player_pdi are matched by
		/// nickname and room_id. The indexes cover those lookups: the nickname and room filter in
		/// PsdFromDatabaseProvider, gamenumber and import-number scans on handhistory, file_path on
		/// imported_files, and tournament_id on tournament_summaries. key_value has a primary key
		/// on key, so each setting name can appear once. The function bodies use $BODY$ dollar
		/// quoting, which lets them contain single quotes without escaping, and both ALTER FUNCTION
		/// statements need a postgres role to exist on the server.
		/// </summary>
		public static String BuildDatabase()
		{
			// Both update functions are upsert loops: try UPDATE, then INSERT, and retry on
			// unique_violation. No unique index exists on players (room_id, nickname) or
			// imported_files.file_path, so concurrent callers can insert duplicates.
			// update_player writes the vpip and pfr columns and takes ids from the player_id_sec
			// sequence; UpdateDbHelper adds all three.
			return $@"

            
            CREATE TABLE handhistory
            (
                hh_id serial PRIMARY KEY,
                date_played timestamp without time zone,
                room_id smallint,
                gamenumber bigint,
                hh text,
                last_import_nmb integer DEFAULT 0
            );

            CREATE TABLE player_pdi
            (
                id serial PRIMARY KEY,
                nickname text,
                room_id integer,
                pdi bytea,                 
                pdi_map bytea,
                winnings_summary bytea,
                hands_count integer
            );

            CREATE TABLE key_value
            (
                key text PRIMARY KEY,
                value text
            );

            CREATE TABLE players
            (
                player_id serial,
                room_id integer,
                nickname text,
                vpip_cases integer DEFAULT 0,
                pfr_cases integer  DEFAULT 0,
                vpip_opps integer DEFAULT 0,
                limp_cases integer  DEFAULT 0,
                limp_opps integer DEFAULT 0,
                hands integer DEFAULT 0
            );

            CREATE TABLE filters_ids
            (
                long_id integer,
                short_id integer
            );

            CREATE TABLE filter_groups_ids
            (
                long_id integer,
                short_id integer
            );

            CREATE TABLE imported_files
            (
                file_path text,
                last_modified_date timestamp without time zone,
                file_size bigint
            );

            CREATE TABLE reports
            (
                report_id integer PRIMARY KEY,
                header bytea,
                data bytea
            );

            CREATE TABLE tournament_summaries
            (
                id serial PRIMARY KEY,
                tournament_id bigint,
                room_id smallint,
                summary text,                
                data bytea,
                last_import_nmb integer
            );

            CREATE TABLE heroes
            (
                id serial PRIMARY KEY,
                nickname text,
                room_id smallint,
                heroId smallint
            );



            CREATE INDEX room_nickname ON players (nickname, room_id);
            CREATE INDEX nickname_room ON player_pdi (nickname, room_id);
            CREATE INDEX room_gamenumber ON handhistory (room_id,gamenumber);
            CREATE INDEX last_import_nmb_idx ON handhistory (last_import_nmb);
            CREATE INDEX date_played_idx on handhistory (date_played);
            CREATE INDEX file_path_idx on imported_files (file_path);
            CREATE INDEX room_tournament_idx on tournament_summaries (room_id, tournament_id);
            CREATE INDEX last_import_nmb_trny_idx ON tournament_summaries (last_import_nmb);

              CREATE OR REPLACE FUNCTION update_player(room_id integer, nickname text, vpip real, pfr real, hands integer)
              RETURNS void AS
            $BODY$BEGIN
                    LOOP
                        UPDATE players SET vpip = $3, pfr = $4, hands = $5 WHERE players.room_id = $1 AND players.nickname = $2;
                        IF found THEN
                            RETURN;
                        END IF;
                        BEGIN
                            INSERT INTO players (player_id, room_id, nickname, vpip, pfr, hands) VALUES (nextval('player_id_sec'),room_id,nickname,vpip,pfr,hands);
                            RETURN;
                        EXCEPTION WHEN unique_violation THEN
                        END;
                    END LOOP;
                END;$BODY$
              LANGUAGE plpgsql VOLATILE
              COST 100;
            ALTER FUNCTION update_player(integer, text, real, real, integer)
              OWNER TO postgres;

            CREATE OR REPLACE FUNCTION update_imported_file(filepath text, lastmodifieddate timestamp, filesize bigint)
              RETURNS void AS
            $BODY$BEGIN
                    LOOP
                        UPDATE imported_files SET last_modified_date = lastmodifieddate, file_size = filesize WHERE file_path = filepath;
                        IF found THEN
                            RETURN;
                        END IF;
                        BEGIN
                            INSERT INTO imported_files VALUES (filepath, lastmodifieddate, filesize);
                            RETURN;
                        EXCEPTION WHEN unique_violation THEN
                        END;
                    END LOOP;
                END;$BODY$
              LANGUAGE plpgsql VOLATILE
              COST 100;
            ALTER FUNCTION update_imported_file(text, timestamp, bigint)
              OWNER TO postgres;
            
            ";
		}

		/// <summary>
		/// Only the winnings_summary column on player_pdi is handled here. BuildDatabase already
		/// creates that column, so a database built by the current BuildDatabase needs no change
		/// from this call.
		/// </summary>
		public static void UpdateDatabase()
		{
			PgDatabaseHelper.AddColumnIfNotExists("player_pdi", "winnings_summary", "bytea");
		}

		/// <summary>
		/// EXTERNAL storage keeps large pdi values out of line and uncompressed in PostgreSQL.
		/// Because key is the primary key of key_value, running this script a second time fails on
		/// the duplicate keys instead of resetting the values.
		/// </summary>
		public static String PostBuild()
		{
			return $@"            
            ALTER TABLE player_pdi ALTER COLUMN pdi SET STORAGE EXTERNAL;

            INSERT INTO key_value VALUES
            ('dbversion', '20160521'),
            ('import_nmb', '1'),
            ('built_hands_count','0'),
            ('hh_count','0'),
            ('hh_id_of_last_built_hand','0'),
            ('max_imported_summary_id','0'),
            ('tournament_summaries_count','0'),
            ('tournament_summaries_built_count','0'),
            ('is_handhistory_consistent','1'),
            ('is_players_pdi_consistent','1'),
            ('min_date_played',''),
            ('max_date_played','');
";
		}
	}
}
