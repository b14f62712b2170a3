/*
 * Holds a hand history text from the database with its byte-order mark removed, along with its row
 * id and room.
 */
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Import.Entities
{
    public class HandHistoryFromDb
    {
        public string Hh;
        public int HhDatabaseId;
        public Rooms Room;

        public HandHistoryFromDb(string hh, int hhDatabaseId, Rooms room)
        {
            Hh = hh.RemoveBOM();
            HhDatabaseId = hhDatabaseId;
            Room = room;
        }
    }
}
