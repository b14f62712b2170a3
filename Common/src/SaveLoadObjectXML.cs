using System.IO;

namespace Common
{
    /// <summary>Stores objects as XML (XmlSerializer: public fields and properties).</summary>
    public class SaveLoadObjectXML : SaveLoadObjectBase
    {
        protected override T Read<T>(Stream stream)
        {
            return (T)XmlDynamicSerializers.Get<T>().Deserialize(stream);
        }

        protected override void Write<T>(Stream stream, T obj)
        {
            XmlDynamicSerializers.Get<T>().Serialize(stream, obj);
        }
    }
}
