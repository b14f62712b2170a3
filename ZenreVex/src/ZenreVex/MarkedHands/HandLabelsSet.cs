using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using ZenreVex.DataView;

namespace ZenreVex.MarkedHands
{
    /// <summary>
    /// The labels put on one hand.
    /// </summary>
    [ProtoContract]
    public class HandLabelsSet
    {
        [ProtoMember(1)]
        public List<HandLabel> Labels = new List<HandLabel>();

        /// <summary>
        /// The labels as they now stand in ConfigHandLabels: a renamed or recoloured label shows
        /// its new look, a deleted one is left out.
        /// </summary>
        public IEnumerable<HandLabel> GetLabels()
        {
            return Labels.Select(h => ConfigHandLabels.I.FindLabel(h.Id)).Where(h => h != null).ToList();
        }
    }
}
