/*
 * Stores a player's nickname, room and hand count as plain properties. GetCharString always
 * returns the nickname.
 */
using ZenreVex.Poker;
using ZenreVex.Model;

namespace ZenreVex.DataModel;

public class PlayerStatisticsDataLight : IGetCharacterticString
{
    private string _Nickname;

    private Rooms _Room;

    private int _Hands;

    public string Nickname
    {
        get
        {
            return _Nickname;
        }
        set
        {
            _Nickname = value;
        }
    }

    public Rooms Room
    {
        get
        {
            return _Room;
        }
        set
        {
            _Room = value;
        }
    }

    public int Hands
    {
        get
        {
            return _Hands;
        }
        set
        {
            _Hands = value;
        }
    }

    /// <summary>
    /// The hand count defaults to 0 when not given.
    /// </summary>
    public PlayerStatisticsDataLight(string nickname, Rooms room, int hands = 0)
    {
        Nickname = nickname;
        Room = room;
        Hands = hands;
    }

    /// <summary>
    /// Ignores its argument and returns the nickname.
    /// </summary>
    public string GetCharString(object obj)
    {
        return Nickname;
    }
}
