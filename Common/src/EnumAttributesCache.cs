using System;
using System.Collections.Generic;
using System.Reflection;

namespace Common
{
    /// <summary>
    /// Reads the attribute TAttribute of every member of TEnum once and keeps it by value;
    /// members without the attribute give null.
    /// </summary>
    public class EnumAttributesCache<TEnum, TAttribute>
        where TEnum : struct
        where TAttribute : Attribute
    {
        private readonly Dictionary<TEnum, TAttribute> _attributes = new Dictionary<TEnum, TAttribute>();

        public EnumAttributesCache()
        {
            foreach (var field in typeof(TEnum).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var attribute = field.GetCustomAttribute<TAttribute>(false);
                if (attribute != null)
                    _attributes[(TEnum)field.GetValue(null)] = attribute;
            }
        }

        public TAttribute GetValue(TEnum value)
        {
            TAttribute attribute;
            return _attributes.TryGetValue(value, out attribute) ? attribute : null;
        }
    }
}
