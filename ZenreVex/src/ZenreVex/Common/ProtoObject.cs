/*
 * ProtoObject is the root of a protobuf-net type hierarchy: its ProtoInclude tags map each subtype
 * to a field number, and MultiEntity, tag 107, lists its own subtypes in turn.
 * SerializableThickness is a protobuf-ready copy of a WPF Thickness that converts back through
 * ToThickness.
 */
using System.Windows;
using Common;
using ZenreVex.Model;
using ProtoBuf;

namespace ZenreVex.Common
{
    /// <summary>
    /// These tags identify subtypes in stored data, so they must keep their numbers, and any new
    /// subtype needs a tag not listed here.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(101, typeof(TextCellContent))]
    [ProtoInclude(102, typeof(StatsTable))]
    [ProtoInclude(103, typeof(StatPageItem))]
    [ProtoInclude(105, typeof(StatCellContent))]
    [ProtoInclude(106, typeof(NotesContainer))]
    [ProtoInclude(107, typeof(MultiEntity))]
    [ProtoInclude(108, typeof(HandsContainer))]
    [ProtoInclude(109, typeof(PreflopDiagramOptions))]
    [ProtoInclude(110, typeof(Popup))]
    [ProtoInclude(111, typeof(PostflopDiagramCellContent))]
    [ProtoInclude(112, typeof(HandStrengthCardCell))]
    [ProtoInclude(113, typeof(HandStrengthCardOperator))]
    [ProtoInclude(114, typeof(HandStrengthCard))]
    [ProtoInclude(115, typeof(NotesIconCellContent))]
    [ProtoInclude(116, typeof(BadgeCellContent))]
    [ProtoInclude(117, typeof(HandsCounterCellContent))]
    [ProtoInclude(118, typeof(SystemStatCellContent))]
    public class ProtoObject
    {
    }

    [ProtoContract]
    public class SerializableThickness
    {
        [ProtoMember(1)]
        public double Left;
        [ProtoMember(2)]
        public double Top;
        [ProtoMember(3)]
        public double Right;
        [ProtoMember(4)]
        public double Bottom;

        /// <summary>
        /// Protobuf-net uses this constructor to create instances before filling in the fields.
        /// </summary>
        public SerializableThickness()
        {
        }

        public SerializableThickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public SerializableThickness(double edge) : this(edge, edge, edge, edge)
        {
        }

        /// <summary>
        /// For edges 1, 4, 2, 3 this returns 4.
        /// </summary>
        public double MaxEdgeValue()
        {
            return System.Math.Max(System.Math.Max(Left, Top), System.Math.Max(Right, Bottom));
        }

        public Thickness ToThickness()
        {
            return new Thickness(Left, Top, Right, Bottom);
        }

        /// <summary>
        /// Uses exact equality, so a tiny nonzero edge such as 0.0001 does not count as default.
        /// </summary>
        public bool IsDefault()
        {
            return Left == 0 && Top == 0 && Right == 0 && Bottom == 0;
        }

        /// <summary>
        /// Formats with the current culture, giving "1,2,3,4" for whole edges.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0},{1},{2},{3}", Left, Top, Right, Bottom);
        }
    }
}
