/*
 * Describes a border as a width, a brush string and a BorderTypes value, stored through
 * protobuf-net, and turns it into a Thickness that sets only the sides the type selects.
 */
using System;
using System.Windows;
using Common;

namespace ZenreVex.Common
{
    [ProtoBuf.ProtoContract]
    public class BorderOptions : IHasIsDefault
    {
        /// <summary>
        /// IsRequired makes protobuf-net write this even when it is 0, so a stored zero is not
        /// replaced by the initializer's 1 on load.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public double EdgeValue = 1;
        
        [ProtoBuf.ProtoMember(2)]
        public string Brush;

        [ProtoBuf.ProtoMember(3)]
        public BorderTypes BorderType;

        public Thickness BorderThickness
        {
            get
            {
                // Create takes one flag per side in left, top, right, bottom order, as the
                // single-side cases show; Multiply then applies EdgeValue.
                switch (BorderType)
                {
                    case BorderTypes.Outer:
                    case BorderTypes.All:
                        return ThicknessHelper.Create(true, true, true, true).Multiply(EdgeValue);
                    case BorderTypes.BottomOnly:
                        return ThicknessHelper.Create(false, false, false, true).Multiply(EdgeValue);
                    case BorderTypes.Inner:
                    case BorderTypes.NoBoder:
                        return new Thickness(0);
                    case BorderTypes.LeftOnly:
                        return ThicknessHelper.Create(true, false, false, false).Multiply(EdgeValue);
                    case BorderTypes.RightOnly:
                        return ThicknessHelper.Create(false, false, true, false).Multiply(EdgeValue);
                    case BorderTypes.TopOnly:
                        return ThicknessHelper.Create(false, true, false, false).Multiply(EdgeValue);
                }
                // Any value without a case, such as an undefined cast integer, ends here.
                throw new InvalidOperationException();
            }
        }

        public bool IsDefault()
        {
            return EdgeValue.IsAlmostZero() && string.IsNullOrWhiteSpace(Brush) && BorderType == BorderTypes.Outer;
        }
    }

}
