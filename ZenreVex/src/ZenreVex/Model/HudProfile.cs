using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using Placeholders;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// The HUD shown on each player at a table, laid out as a popup.
    /// </summary>
    [ProtoContract]
    public class HudProfile : MultiEntity, IHasPopup
    {
        [ProtoMember(1)]
        public Popup Popup { get; set; } = new Popup();

        public static IEnumerable<HudProfile> GetAll() => Workflow.GetOrThrow<EntityRepository<HudProfile>>().Entities;
    }
}
