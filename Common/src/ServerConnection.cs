/*
 * Holds PostgreSQL server settings and turns them into a connection string. Host, user, port and
 * password are protobuf members numbered 1 to 4, while the timeout and pool size settings are not
 * serialized.
 */
using System;
using ProtoBuf;

namespace Common
{
    [ProtoContract]
    public class ServerConnection : IEquatable<ServerConnection>
    {
        [ProtoMember(1)]
        public string Host { get; set; } = "127.0.0.1";
        [ProtoMember(2)]
        public string User { get; set; } = "postgres";
        [ProtoMember(3)]
        public int Port { get; set; } = 5432;
        [ProtoMember(4)]
        public string Password { get; set; } = "<password>";
        /// <summary>
        /// These three are plain fields without ProtoMember, so protobuf neither writes nor reads
        /// them.
        /// </summary>
        public string Timeout = "1024";
        public string CommandTimeout = "0";
        public int PoolSize = 16;

        public bool Equals(ServerConnection other)
        {
            // Equality covers only the four serialized settings and ignores the timeouts and pool
            // size.
            return other.Host == Host &&
                   other.User == User &&
                   other.Port == Port &&
                   other.Password == Password;
        }

        public override string ToString()
        {
            // Every entry, including the last, ends with a semicolon, so Open can append a
            // Database entry directly. The verbatim string's newlines and indentation become part
            // of the text.
            return $@"
                User ID={User};
                Password={Password};
                Host={Host};
                Port={Port};
                Timeout={Timeout};
                CommandTimeout={CommandTimeout};
                MaxPoolSize={PoolSize};";
        }
    }
}
