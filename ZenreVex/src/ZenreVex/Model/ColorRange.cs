/*
 * A serializable pair of a numeric range and a color name, defaulting to 0–100 and LightGray;
 * protobuf stores the range as member 1 and the color as member 2.
 */
using System;
using ZenreVex.Common;
using System.Linq.Expressions;
using System.Windows;
using System.Xml.Serialization;
using ProtoBuf;

namespace ZenreVex.Model
{
    [Serializable]
    [ProtoContract]
    public class ColorRange
    {
        [NonSerialized, ProtoMember(1)]
        public Range Range = new Range(0, 100);

        [ProtoMember(2)]
        public string Color = "LightGray";

        public ColorRange()
        {
        }

        public ColorRange(double left, double right, string color)
        {
            Range = new Range(left, right);
            this.Color = color;
        }
    }
}
