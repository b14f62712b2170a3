/*
 * Turns a raw binary integration message into a packet object. The first four bytes are read as a
 * little-endian Int32 tag that picks the message kind. The same reader, now positioned just after
 * that tag, is passed to the packet constructor, which reads the rest.
 */
using ActionFiltering;
using ProtoBuf;
using System.IO;

namespace ZenreVex.Integration
{
  public class BinaryIntegratedMessageHelper
  {
    public static object ExtractMsg(byte[] msgBytes, int msgLength)
    {
      using (BinaryReader binaryReader = new BinaryReader((Stream) new MemoryStream(msgBytes)))
      {
        switch ((BinaryIntegratedMessages) binaryReader.ReadInt32())
        {
          case BinaryIntegratedMessages.FastScreenshot:
            return (object) new IpcPacketWithRoom(binaryReader);
          case BinaryIntegratedMessages.PokerMasterProtobufferData:
            return (object) new IpcPacket(binaryReader);
          default:
            // Unknown tags return null instead of throwing, so callers must check the result for
            // null.
            return (object) null;
        }
      }
    }
  }
}
