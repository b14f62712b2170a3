/*
 * Protobuf-serializable room state packet carrying room details, hero and board card ids, and a
 * sequence number. Its helpers read the command, game number and seats from Room. Every helper
 * dereferences Room, so Room must be set before any of them is called.
 */
using System.Linq;
using JalriVo.Common;
using JalriVo.LiveActions;
using HandModels;
using ProtoBuf;

namespace App.Choices;

[ProtoContract]
public class RoomStateChange : ILiveData
{
    #region Serialization

    private StateDetails _room;
    private int[] _heroCardIds;
    private int[] _boardCardIds;
    private long _sequenceNumber;

    #endregion

    #region ---------------- PROPERTIES ------------

    [ProtoMember(1)]
    public StateDetails Room
    {
        get => _room;

        set => _room = value;
    }

    [ProtoMember(2)]
    public int[] HeroCardIds
    {
        get => _heroCardIds;

        set => _heroCardIds = value;
    }

    [ProtoMember(3)]
    public int[] BoardCardIds
    {
        get => _boardCardIds;

        set => _boardCardIds = value;
    }

    [ProtoMember(4)]
    public long SequenceNumber
    {
        get => _sequenceNumber;

        set => _sequenceNumber = value;
    }

    #endregion

    public override string ToString()
    {
        return Room.ToString();
    }

    public bool IsEndOfHand()
    {
        // HudHandler drops packets for which this returns true before they reach the cache.
        return Room.Command == Priority.Rank9;
    }

    public bool IsStartingHandData => Room.Command == Priority.Rank2;
    public long GameNumber => Room.GameNumber;

    /// <summary>
    /// Each seat finder returns the first player whose B field has the given layout, or null if
    /// none does.
    /// </summary>
    public ScPlayerState? FindSeatWithRoleB() => Room.Players.FirstOrDefault(x => x.B == Format.Layout3);
    public ScPlayerState? FindSeatWithRoleA() => Room.Players.FirstOrDefault(x => x.B == Format.Layout2);
    public ScPlayerState? FindSeatWithRoleC() => Room.Players.FirstOrDefault(x => x.B == Format.Layout5);

    public int FindSeatIndex(int? userId, long? heroUuid)
    {
        // A seat matches on user id or on hero uuid. Passing 0 for either argument disables that
        // test.
        return Room.Players.IndexOf(x => (userId != 0 && x.A.A == userId) || (heroUuid != 0 && heroUuid == x.A.O()));
    }

    /// <summary>
    /// Compare "this" with "other" by serializing them and comparing strings
    /// </summary>
    public bool HasSameContent(RoomStateChange other)
    {
        // Equal serialized strings mean equal content, since the ProtoMember numbers fix the field
        // order.
        return Common.ProtoHelper.SerializeToString(this) == Common.ProtoHelper.SerializeToString(other);
    }
}
