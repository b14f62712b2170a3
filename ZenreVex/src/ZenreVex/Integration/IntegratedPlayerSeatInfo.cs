/*
 * Describes one seat in a hand as a protobuf contract whose wire field numbers run from 1 to 14.
 * BestId gives the preferred identifier for that player.
 */
using ProtoBuf;

namespace ZenreVex.Integration
{
  [ProtoContract]
  public class IntegratedPlayerSeatInfo
  {
    [ProtoMember(1)]
    public int SeatNmb;
    [ProtoMember(2)]
    public string Nickname;
    [ProtoMember(3)]
    public string PlayerID;
    [ProtoMember(4)]
    public double Stacksize;
    [ProtoMember(5)]
    public bool IsDealer;
    [ProtoMember(6)]
    public string PocketCards;
    [ProtoMember(7)]
    public bool PostedSmallBlind;
    [ProtoMember(8)]
    public bool PostedBigBlind;
    [ProtoMember(9)]
    public bool PostedBigBlindOutOfQueue;
    [ProtoMember(10)]
    public bool PostedSmallBlindOutOfQueue;
    [ProtoMember(11)]
    public bool PostedStraddleOutOfQueue;
    [ProtoMember(12)]
    public bool PostedStraddle;
    [ProtoMember(13)]
    public bool IsHero;
    [ProtoMember(14)]
    public bool IsSittingOut;

    public string BestId
    {
      get
      {
        // PlayerID is used unless it is null, blank or the literal "0". For example, PlayerID "0"
        // with Nickname "abc" yields "abc", so "0" counts as having no id.
        if (this.PlayerID != "0" && !string.IsNullOrWhiteSpace(this.PlayerID))
          return this.PlayerID.ToString();
        return this.Nickname;
      }
    }
  }
}
