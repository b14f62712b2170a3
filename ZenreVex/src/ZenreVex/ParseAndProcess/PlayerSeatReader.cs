/*
 * Reads one seat line: the seat number after "Seat ", the nickname up to the last '(' so a name
 * with parentheses stays whole, and the stack when requested.
 */
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.ParseAndProcess
{
    public class PlayerSeatReader : IPlayerSeatReader
    {
        public PlayerParsedData ReadPlayerOnSeat(StringReader reader, bool readStacksize, bool isPacific = false)
        {
            PlayerParsedData p = new PlayerParsedData
            {
                SeatNmb = reader.Skip(5).ReadInt().Value,
                Nickname = reader.Skip(2).ReadUntil(reader.Stroke.LastIndexOf('(')).TrimEnd(),
            };

            if (readStacksize)
            {
                p.Stacksize = !isPacific ? reader.Skip(1).ReadDouble() : reader.Skip(1).ReadDouble(null, true);
            }

            return p;
        }
    }

}
