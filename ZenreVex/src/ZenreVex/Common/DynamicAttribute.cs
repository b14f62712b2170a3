using System;

namespace ZenreVex.Common
{

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class DynamicAttribute : Attribute
    {

        /// <summary>
        /// Declares a marker attribute with no data for properties and fields.
        /// </summary>
        public DynamicAttribute()
        {           
        }
    
    }
}
