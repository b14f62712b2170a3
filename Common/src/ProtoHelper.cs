using System;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Common
{
    /// <summary>
    /// protobuf-net shortcuts: to and from bytes, Base64 strings (e.g. to pass an object as a
    /// command-line argument) and files.
    /// </summary>
    public static class ProtoHelper
    {
        public static byte[] SerializeToBytes<T>(this T obj)
        {
            using (var stream = new MemoryStream())
            {
                Serializer.Serialize(stream, obj);
                return stream.ToArray();
            }
        }

        public static T Deserialize<T>(byte[] data)
        {
            using (var stream = new MemoryStream(data))
                return Serializer.Deserialize<T>(stream);
        }

        /// <summary>Bytes read with the given type model; without one, with the default model.</summary>
        public static T Deserialize<T>(this byte[] data, RuntimeTypeModel model)
        {
            if (model == null)
                return Deserialize<T>(data);
            using (var stream = new MemoryStream(data))
                return (T)model.Deserialize(stream, null, typeof(T));
        }

        public static string SerializeToString<T>(this T obj)
        {
            return Convert.ToBase64String(SerializeToBytes(obj));
        }

        public static T Deserialize<T>(string data)
        {
            return Deserialize<T>(Convert.FromBase64String(data));
        }

        /// <summary>Writes the object to the file, replacing it; the folder is created if missing.</summary>
        public static void SerializeToFileOverwrite<T>(string path, T obj)
        {
            DirectoryHelper.CreateIfNotExists(FileHelper.GetDirFromPath(path));
            using (var stream = File.Create(path))
                Serializer.Serialize(stream, obj);
        }

        public static T DeserializeFromFile<T>(string path)
        {
            using (var stream = File.OpenRead(path))
                return Serializer.Deserialize<T>(stream);
        }
    }
}
