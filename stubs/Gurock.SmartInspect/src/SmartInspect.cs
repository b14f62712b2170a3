// Stand-in for Gurock SmartInspect (logging library not served by any package registry).
// Writes plain-text log files named by the "file(filename=...)" connections.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Gurock.SmartInspect
{
    /// <summary>
    /// Owns sessions and the log files. Nothing is written until Enabled is true and Connections
    /// names at least one file, e.g. <c>file(filename="logs\main.sil", append=true)</c>.
    /// </summary>
    public class SmartInspect : IDisposable
    {
        private static readonly Regex FileConnection = new Regex(
            @"file\s*\((?<opts>[^)]*)\)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex Option = new Regex(
            @"(?<key>\w+)\s*=\s*(""(?<val>[^""]*)""|(?<val>[^,\s]*))", RegexOptions.Compiled);

        private readonly object _lock = new object();
        private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>(StringComparer.OrdinalIgnoreCase);
        private readonly List<StreamWriter> _writers = new List<StreamWriter>();
        private string _connections = string.Empty;
        private bool _enabled;

        public SmartInspect(string appName)
        {
            AppName = appName;
            Level = Level.Debug;
            DefaultLevel = Level.Message;
        }

        public string AppName { get; set; }

        /// <summary>Entries with a lower level are not written.</summary>
        public Level Level { get; set; }

        /// <summary>Level of the session methods that take no explicit level (LogObject, LogString …).</summary>
        public Level DefaultLevel { get; set; }

        public string Connections
        {
            get { return _connections; }
            set
            {
                lock (_lock)
                {
                    _connections = value ?? string.Empty;
                    if (_enabled)
                        Reconnect();
                }
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                lock (_lock)
                {
                    if (_enabled == value)
                        return;
                    _enabled = value;
                    if (value) Reconnect();
                    else CloseWriters();
                }
            }
        }

        public Session AddSession(string name)
        {
            lock (_lock)
            {
                Session session;
                if (!_sessions.TryGetValue(name, out session))
                {
                    session = new Session(this, name);
                    _sessions[name] = session;
                }
                return session;
            }
        }

        public Session GetSession(string name)
        {
            lock (_lock)
            {
                Session session;
                return _sessions.TryGetValue(name, out session) ? session : null;
            }
        }

        internal void Write(Session session, Level level, LogEntryType type, string title, string data)
        {
            if (!_enabled || level < Level)
                return;

            var line = new StringBuilder();
            line.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
            line.Append('\t').Append(level);
            line.Append('\t').Append(type);
            line.Append('\t').Append(session.Name);
            line.Append('\t').Append(Thread.CurrentThread.ManagedThreadId);
            line.Append('\t').Append(title);
            if (!string.IsNullOrEmpty(data))
            {
                foreach (var dataLine in data.Replace("\r\n", "\n").Split('\n'))
                    line.AppendLine().Append("\t\t").Append(dataLine);
            }

            lock (_lock)
            {
                foreach (var writer in _writers)
                {
                    writer.WriteLine(line.ToString());
                    writer.Flush();
                }
            }
        }

        private void Reconnect()
        {
            CloseWriters();
            foreach (Match connection in FileConnection.Matches(_connections))
            {
                string fileName = null;
                var append = false;
                foreach (Match option in Option.Matches(connection.Groups["opts"].Value))
                {
                    var key = option.Groups["key"].Value.ToLowerInvariant();
                    var value = option.Groups["val"].Value;
                    if (key == "filename") fileName = value;
                    else if (key == "append") append = string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
                }

                if (string.IsNullOrEmpty(fileName))
                    continue;

                var dir = Path.GetDirectoryName(Path.GetFullPath(fileName));
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                var stream = new FileStream(fileName, append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                _writers.Add(new StreamWriter(stream, Encoding.UTF8));
            }
        }

        private void CloseWriters()
        {
            foreach (var writer in _writers)
                writer.Dispose();
            _writers.Clear();
        }

        public void Dispose()
        {
            Enabled = false;
        }
    }
}
