using System.IO;
using System.Text;

namespace Common
{
    /// <summary>Stores objects as indented JSON text (Newtonsoft.Json).</summary>
    public class SaveLoadObjectJson : SaveLoadObjectBase
    {
        protected override T Read<T>(Stream stream)
        {
            using (var reader = new StreamReader(stream, Encoding.UTF8))
                return JsonHelper.Deserialize<T>(reader.ReadToEnd());
        }

        protected override void Write<T>(Stream stream, T obj)
        {
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
                writer.Write(JsonHelper.Serialize(obj));
        }
    }
}
