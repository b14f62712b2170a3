/*
 * Unwraps a loosely typed envelope, where Type names the payload and Body holds it as an untyped
 * object. ExtractMsg serializes Body back to JSON and deserializes it into the class that matches
 * Type. Body's property names must therefore line up with that class's members, or the values are
 * lost.
 */
using ZenreVex.Poker;
using Newtonsoft.Json;
using ProtoBuf;
using System;
using System.IO;

namespace ZenreVex.Integration
{
  public class IntegratedMessage
  {
    public string Type { get; set; }

    public object Body { get; set; }

    public IntegratedMessageSources Source { get; set; }

    public object ExtractMsg()
    {
      // Type comparisons are exact and case-sensitive. For example, "actionlive" matches no branch
      // and ends at the exception.
      if (this.Type == "StartHandLive")
        return (object) JsonConvert.DeserializeObject<IntegratedHandStartMsg>(JsonConvert.SerializeObject(this.Body));
      if (this.Type == "ActionLive")
        return (object) JsonConvert.DeserializeObject<IntegratedActionMsg>(JsonConvert.SerializeObject(this.Body));
      if (this.Type == "DealLive")
        return (object) JsonConvert.DeserializeObject<IntegratedDealMsg>(JsonConvert.SerializeObject(this.Body));
      if (this.Type == "HandHistoryDynamicMessage")
        return (object) JsonConvert.DeserializeObject<IntegratedHandHistoryMessage>(JsonConvert.SerializeObject(this.Body));
      if (this.Type == "TableCommandDynamicMessage")
        return (object) JsonConvert.DeserializeObject<TableCommandIntegratedMessage>(JsonConvert.SerializeObject(this.Body));
      if (this.Type == "PokerMasterSSLPacket")
        return (object) JsonConvert.DeserializeObject<PokerMasterSSLPacketIntegratedMessage>(JsonConvert.SerializeObject(this.Body));
      if (this.Type == "PokerMasterBodyPacket")
        return (object) JsonConvert.DeserializeObject<PokerMasterBodyPacketIntegratedMessage>(JsonConvert.SerializeObject(this.Body));
      // Any unmatched Type, including null, throws InvalidDataException rather than returning
      // null.
      throw new InvalidDataException("Unexpected IntegratedMessage type \"" + this.Type + "\"");
    }
  }
}
