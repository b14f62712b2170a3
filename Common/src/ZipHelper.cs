/*
 * Compression helpers: zip extraction through Ionic.Zip, gzip between streams, byte arrays and
 * files, raw deflate decoding of base64 data, and protobuf serialization stored in gzip files. The
 * byte-array and file variants wrap their data in streams and delegate to Compress, Decompress or
 * the file counterparts. ProtoZipIntoFile and ProtoUnzipFromFile are inverses: serialize into a
 * memory buffer, rewind, then gzip to disk, and the reverse.
 */
using System.IO;
using System.IO.Compression;
using Ionic.Zip;
using ZipFile = Ionic.Zip.ZipFile;
using ProtoBuf;

namespace Common
{
    public class ZipHelper
    {
        /// <summary>
        /// Creates the destination folder if needed and overwrites existing files with the
        /// archive's entries.
        /// </summary>
        public static void Extract(string file, string destinationDirectory)
        {
            using (var zip = ZipFile.Read(file))
            {
                DirectoryHelper.CreateIfNotExists(destinationDirectory);
                zip.ExtractAll(destinationDirectory, ExtractExistingFileAction.OverwriteSilently);
            }
        }

        
        public static byte[] CompressToBytes(byte[] bytes)
        {
            using (var inStream = new MemoryStream(bytes))
            {
                using (var outStream = new MemoryStream())
                {
                    Compress(inStream, outStream);
                    // ToArray is read only after Compress returns, because the gzip stream writes
                    // its final block when it is disposed; MemoryStream.ToArray still works once
                    // the stream is closed.
                    return outStream.ToArray();
                }
            }
        }
        

        /// <summary>
        /// Disposing the GZipStream writes the gzip trailer and also closes outStream; inStream is
        /// read from its current position to its end.
        /// </summary>
        public static void Compress(Stream inStream, Stream outStream)
        {
            using (var zipStream = new GZipStream(outStream, CompressionMode.Compress))
            {
                inStream.CopyTo(zipStream);
            }
        }

        public static void CompressIntoFile(Stream inStream, string filePath)
        {
            // The stream from File.Create is owned by the gzip stream and closed with it; an
            // existing file is overwritten.
            using (var zipStream = new GZipStream(File.Create(filePath), CompressionMode.Compress))
            {
                inStream.CopyTo(zipStream);
            }
        }

        public static void CompressIntoFile(byte[] bytes, string filePath)
        {
            using (var inStream = new MemoryStream(bytes))
            {
                CompressIntoFile(inStream, filePath);
            }
        }

        public static void DecompressFromFile(Stream outStream, string filePath)
        {
            using (var inStream = File.OpenRead(filePath))
            {
                Decompress(inStream, outStream);
            }
        }

        public static byte[] DecomressToBytes(byte[] bytes)
        {
            using (var inStream = new MemoryStream(bytes))
            {
                using (var outStream = new MemoryStream())
                {
                    Decompress(inStream, outStream);
                    return outStream.ToArray(); 
                }
            }
        }

        /// <summary>
        /// Disposing the gzip stream also closes inStream, while outStream stays open.
        /// </summary>
        public static void Decompress(Stream inStream, Stream outStream)
        {
            using (var zipStream = new GZipStream(inStream, CompressionMode.Decompress))
            {
                zipStream.CopyTo(outStream);
            }
        }

        // there is no header in this DEFLATE stream
        public static void DecompressDeflate(Stream inStream, Stream outStream)
        {
            using (var zipStream = new DeflateStream(inStream, CompressionMode.Decompress))
            {
                zipStream.CopyTo(outStream);
            }
        }

        public static byte[] DecompressBase64Deflate(string base64String)
        {
            using (var inStream = new MemoryStream(System.Convert.FromBase64String(base64String)))
            {
                using (var outStream = new MemoryStream())
                {
                    // The two skipped bytes are a zlib-style header that DeflateStream cannot
                    // parse; any trailing checksum is left unread.
                    inStream.Seek(2, SeekOrigin.Begin); // slide past header
                    DecompressDeflate(inStream, outStream);
                    return outStream.ToArray();
                }
            }
        }

        public static void ProtoZipIntoFile(object obj, string filePath)
        {
            // The folder is created first because File.Create fails when the directory is missing.
            DirectoryHelper.CreateIfNotExists(FileHelper.GetDirFromPath(filePath));
            using (var serializationStream = new MemoryStream())
            {
                Serializer.Serialize(serializationStream, obj);
                // Rewinds so the compression copies the serialized bytes from the start.
                serializationStream.Seek(0, SeekOrigin.Begin);
                CompressIntoFile(serializationStream, filePath);
            }
        }

        /// <summary>
        /// Reads back a file written by ProtoZipIntoFile; all of the decompressed content is held
        /// in memory before deserializing.
        /// </summary>
        public static T ProtoUnzipFromFile<T>(string filePath)
        {
            using (var serializationStream = new MemoryStream())
            {
                DecompressFromFile(serializationStream, filePath);
                // Decompression leaves the position at the end, so it is rewound before the
                // protobuf read.
                serializationStream.Seek(0, SeekOrigin.Begin);
                return Serializer.Deserialize<T>(serializationStream);
            }
        }

    }
}
