/*
 * Holds one hand history as a protobuf contract, with GameNumber kept in field 2 through a
 * property over a private field. ExtractHh decodes the stored text from base64 and reads it as
 * UTF-8.
 */
using ZenreVex.Poker;
using ProtoBuf;
using System;
using System.Text;

namespace ZenreVex.Integration
{
  [ProtoContract]
  public class IntegratedHandHistoryMessage : IntegrationMessage, IIntegratedHandMsg
  {
    [ProtoMember(1)]
    public Rooms Room;
    private long gameNumber;
    [ProtoMember(3)]
    public IntegratedHandHistoryFormats Format;
    [ProtoMember(4)]
    public string HandHistory;
    [ProtoMember(5)]
    public string OriginalHandHistory;

    [ProtoMember(2)]
    public long GameNumber
    {
      get
      {
        return this.gameNumber;
      }
      set
      {
        this.gameNumber = value;
      }
    }

    public string ExtractHh()
    {
      // For Winamax the base64 is taken from OriginalHandHistory instead of HandHistory. A null or
      // malformed string makes FromBase64String throw.
      return Encoding.UTF8.GetString(Convert.FromBase64String(this.Room == Rooms.Winamax ? this.OriginalHandHistory : this.HandHistory));
    }
  }
}
