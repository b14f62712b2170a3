using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Common
{
    /// <summary>
    /// One XmlSerializer per type, built on first use. XmlSerializer generates an assembly when
    /// constructed, so reusing it keeps that cost to once per type.
    /// </summary>
    public static class XmlDynamicSerializers
    {
        private static readonly Dictionary<Type, XmlSerializer> _serializers = new Dictionary<Type, XmlSerializer>();

        public static XmlSerializer Get<T>()
        {
            lock (_serializers)
            {
                XmlSerializer serializer;
                if (!_serializers.TryGetValue(typeof(T), out serializer))
                {
                    serializer = new XmlSerializer(typeof(T));
                    _serializers[typeof(T)] = serializer;
                }
                return serializer;
            }
        }
    }
}
