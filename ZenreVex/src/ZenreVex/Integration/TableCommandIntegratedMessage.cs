/*
 * Protobuf message that carries a command for one table window, identified by its window handle
 * and room. Each value sits behind a property over a private field, and the wire fields are
 * numbered 1 to 3.
 */
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.Integration
{
  [ProtoContract]
  public class TableCommandIntegratedMessage : IntegrationMessage
  {
    private IntegratedTableCommands command;
    private int windowHandle;
    private Rooms room;

    [ProtoMember(1)]
    public IntegratedTableCommands Command
    {
      get
      {
        return this.command;
      }
      set
      {
        this.command = value;
      }
    }

    [ProtoMember(2)]
    public int WindowHandle
    {
      get
      {
        return this.windowHandle;
      }
      set
      {
        this.windowHandle = value;
      }
    }

    [ProtoMember(3)]
    public Rooms Room
    {
      get
      {
        return this.room;
      }
      set
      {
        this.room = value;
      }
    }
  }
}
