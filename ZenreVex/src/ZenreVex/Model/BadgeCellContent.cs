using System.Windows;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// Shows a <see cref="Badge"/>, referred to by its id.
    /// </summary>
    [ProtoContract]
    public class BadgeCellContent : ProtoObject, IMultiEntityContainer<Badge>, IPopupAssignable, IAlignable
    {
        [ProtoMember(1)]
        public int EntityId { get; set; }

        [ProtoMember(2)]
        public int AssignedPopupId { get; set; }

        [ProtoMember(3)]
        public bool IsPopupAssigned { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public HorizontalAlignment HorizontalAlignment { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Center;

        public Badge Badge => EntityId.FindEntity<Badge>();

        public BadgeCellContent()
        {
        }

        public BadgeCellContent(Badge badge)
        {
            EntityId = badge.Id;
        }
    }
}
