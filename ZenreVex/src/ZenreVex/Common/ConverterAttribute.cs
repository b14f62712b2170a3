/*
 * Declares an attribute for properties and fields that records a converter Type, given to the
 * constructor and still settable afterwards.
 */
using System;

namespace ZenreVex.Common
{

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ConverterAttribute : Attribute
    {
        public Type ConverterType { get; set; }

        public ConverterAttribute(Type converterType)
        {
            ConverterType = converterType;
        }
    }
}
