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

        private bool IsFirst(string key)
        {
            lock (_loggedKeys)
                return _loggedKeys.Add(key);
        }
    }
}
