using Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// Brings a database built by an older version up to the schema the code reads. Every step
    /// can run again without effect.
    /// </summary>
    public static class UpdateDbHelper
    {
        public static void Update()
        {
            // The duplicate check reads the stored game numbers from gamenumbers and
            // gamenumbers_import; both show the hands in handhistory.
            @"
CREATE OR REPLACE VIEW gamenumbers AS SELECT room_id, gamenumber FROM handhistory;
CREATE OR REPLACE VIEW gamenumbers_import AS SELECT room_id, gamenumber FROM handhistory;
ALTER TABLE players ADD COLUMN IF NOT EXISTS vpip real, ADD COLUMN IF NOT EXISTS pfr real;
CREATE SEQUENCE IF NOT EXISTS player_id_sec;".ExecuteNonQuery();
        }
    }
}
