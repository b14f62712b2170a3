/*
 * Produces a PacketRecord from a PacketReceivedEventArgs through one TryParse method.
 */
using App.Choices;
using JalriVo;

namespace ZenreVex.PokerMaster
{
    public interface IPokerMasterConcatService
    {
        PacketRecord TryParse(PacketReceivedEventArgs e);
    }
}
