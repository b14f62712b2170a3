using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Common;
using ProtoBuf;
using Xunit;

namespace Common.Tests
{
    [ProtoContract]
    public class Payload
    {
        [ProtoMember(1)]
        public string Text;

        [ProtoMember(2)]
        public int Number;
    }

    public class HelpersTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "CommonTests_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }

        [Fact]
        public void ProtoHelper_StringRoundTrip()
        {
            var text = ProtoHelper.SerializeToString(new Payload { Text = "db", Number = 5432 });

            var back = ProtoHelper.Deserialize<Payload>(text);

            Assert.Equal("db", back.Text);
            Assert.Equal(5432, back.Number);
        }

        [Fact]
        public void ZipHelper_BytesRoundTrip()
        {
            var data = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("hand history ", 100)));

            var compressed = ZipHelper.CompressToBytes(data);

            Assert.True(compressed.Length < data.Length);
            Assert.Equal(data, ZipHelper.DecomressToBytes(compressed));
        }

        [Fact]
        public void ZipHelper_ProtoFileRoundTrip_CreatesTheFolder()
        {
            var path = Path.Combine(_dir, "sub", "buffer.gz");

            ZipHelper.ProtoZipIntoFile(new Payload { Text = "frame", Number = 7 }, path);

            Assert.Equal("frame", ZipHelper.ProtoUnzipFromFile<Payload>(path).Text);
        }

        [Fact]
        public void SymmetricCryptHelper_DecryptsWithTheSameKeyOnly()
        {
            var key = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
            var iv = new byte[16];
            var data = ProtoHelper.SerializeToBytes(new Payload { Text = "locked pack" });

            var encrypted = SymmetricCryptHelper.Encrypt(data, key, iv);

            Assert.Equal("locked pack", ProtoHelper.Deserialize<Payload>(SymmetricCryptHelper.Decrypt(encrypted, key, iv)).Text);
            Assert.Throws<CryptographicException>(() => SymmetricCryptHelper.Decrypt(encrypted, new byte[16], iv));
        }

        [Fact]
        public void EnumerateCatch_StopsAtTheFaultInsteadOfThrowing()
        {
            var items = Faulty().EnumerateCatch(Logger.Main).ToList();

            Assert.Equal(new[] { 1, 2 }, items);
        }

        [Fact]
        public void StringSplitter_SplitsIntoReusedBuffer()
        {
            var parts = new Common.Infrastracture.StringSplitter(8).Split("a;;b\r\n;", ';');

            Assert.Equal(new[] { "a", "", "b" }, parts.ToArray());
        }

        private static System.Collections.Generic.IEnumerable<int> Faulty()
        {
            yield return 1;
            yield return 2;
            throw new InvalidOperationException("broken source");
        }
    }
}
