using System;
using System.Collections.Generic;
using Gurock.SmartInspect;

namespace Common
{
    /// <summary>
    /// A SmartInspect session that can log an error only once per key, so a fault repeating in a
    /// loop or timer leaves one entry instead of flooding the log.
    /// </summary>
    public class SessionAdvanced : Session
    {
        private readonly HashSet<string> _loggedKeys = new HashSet<string>();

        private readonly Dictionary<string, long> _counters = new Dictionary<string, long>();

        private int _checkpoint;

        public SessionAdvanced(SmartInspect parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// Logs the exception the first time its key is seen. Without a key, the title with the
        /// exception's type and message is the key.
        /// </summary>
        public void LogExceptionUnique(string title, Exception ex, string key = null, Level level = Level.Error)
        {
            if (IsFirst(key ?? title + "|" + ex?.GetType().FullName + "|" + ex?.Message))
                LogException(level, title, ex);
        }

        /// <summary>Logs the error the first time its key (or, without a key, the message) is seen.</summary>
        public void LogErrorUnqiue(string message, string key = null, Level level = Level.Error)
        {
            if (IsFirst(key ?? message))
                Send(level, level >= Level.Error ? LogEntryType.Error : LogEntryType.Warning, message);
        }

        /// <summary>A verbose message; the text log keeps the highlight colour's name beside it.</summary>
        public void LogVerboseColored(string title, System.Drawing.Color color)
        {
            Send(Level.Verbose, LogEntryType.Verbose, title, "color: " + color.Name);
        }

        /// <summary>The exception at the given level (the argument order of LogException(level, title, ex) reversed).</summary>
        public void LogException(string title, Exception ex, Level level)
        {
            LogException(level, title, ex);
        }

        /// <summary>A message; the text log keeps the highlight colour's name beside it.</summary>
        public void LogMessageColored(string title, System.Drawing.Color color)
        {
            Send(Level.Message, LogEntryType.Message, title, "color: " + color.Name);
        }

        /// <summary>The object's fields and properties, titled with the highlight colour's name.</summary>
        public void LogColoredObj(Level level, string title, object instance, System.Drawing.Color color)
        {
            LogObject(level, title + " [" + color.Name + "]", instance);
        }

        public void LogColoredObjVerbose(string title, object instance, System.Drawing.Color color)
        {
            LogColoredObj(Level.Verbose, title, instance, color);
        }

        /// <summary>Adds one to the named counter and writes its new value as a watch.</summary>
        public void IncCounter(string name)
        {
            long value;
            lock (_counters)
            {
                _counters.TryGetValue(name, out value);
                _counters[name] = ++value;
            }
            Send(DefaultLevel, LogEntryType.Watch, name + " = " + value);
        }

        /// <summary>Numbered checkpoints ("Checkpoint #1: title"), to follow how far a job got.</summary>
        public void AddCheckpoint(string title)
        {
            AddCheckpoint(DefaultLevel, title, null);
        }

        public void AddCheckpoint(Level level, string title, string details)
        {
            var number = System.Threading.Interlocked.Increment(ref _checkpoint);
            Send(level, LogEntryType.Message, "Checkpoint #" + number + ": " + title, details);
        }

        public void Watch(string name, object value)
        {
            Send(DefaultLevel, LogEntryType.Watch, name + " = " + value);
        }

        public void LogInt(string name, int value)
        {
            Send(DefaultLevel, LogEntryType.VariableValue, name + " = " + value);
        }

        /// <summary>The bytes as hexadecimal text, 16 to a line.</summary>
        public void LogBinary(Level level, string title, byte[] bytes)
        {
            if (!IsOn(level))
                return;
            var data = new System.Text.StringBuilder();
            for (var i = 0; bytes != null && i < bytes.Length; i++)
                data.Append(bytes[i].ToString("X2")).Append(i % 16 == 15 ? Environment.NewLine : " ");
            Send(level, LogEntryType.Text, title, bytes == null ? "null" : data.ToString());
        }

        private Level DefaultLevel => Parent?.DefaultLevel ?? Level.Message;

        private bool IsFirst(string key)
        {
            lock (_loggedKeys)
                return _loggedKeys.Add(key);
        }
    }
}
