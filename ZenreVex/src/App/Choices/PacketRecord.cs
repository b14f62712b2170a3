/*
 * Protobuf-serializable record for one captured packet. It holds an id, payload bytes, position,
 * signature bytes, start and end times, packet type, length and version, numbered 1 to 9.
 */
using HandModels;
using ProtoBuf;

namespace App.Choices;

[ProtoContract]
public class PacketRecord
{
    #region Serialization

    long id;
    byte[] payload;
    long position;
    byte[] signature;
    long startTime;
    long endTime;
    /// <summary>
    /// Uses the same ErrorCode enum that HudHandler switches on to route packets.
    /// </summary>
    ErrorCode packetType;
    int length;
    int version;

    #endregion

    #region ---------------- PROPERTIES ------------

    /// <summary>
    /// Protobuf identifies members by these numbers, so changing or reusing one stops earlier
    /// records from reading back correctly.
    /// </summary>
    [ProtoMember(1)]
    public long Id
    {
        get => id;

        set => id = value;
    }

    [ProtoMember(2)]
    public byte[] Payload
    {
        get => payload;

        set => payload = value;
    }

    [ProtoMember(3)]
    public long Position
    {
        get => position;

        set => position = value;
    }

    [ProtoMember(4)]
    public byte[] Signature
    {
        get => signature;

        set => signature = value;
    }

    [ProtoMember(5)]
    public long StartTime
    {
        get => startTime;

        set => startTime = value;
    }

    [ProtoMember(6)]
    public long EndTime
    {
        get => endTime;

        set => endTime = value;
    }

    [ProtoMember(7)]
    public ErrorCode PacketType
    {
        get => packetType;

        set => packetType = value;
    }

    [ProtoMember(8)]
    public int Length
    {
        get => length;

        set => length = value;
    }

    [ProtoMember(9)]
    public int Version
    {
        get => version;

        set => version = value;
    }

    #endregion
}
