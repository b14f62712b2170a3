// Stand-in for Gurock SmartInspect (logging library not served by any package registry).
using System;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace Gurock.SmartInspect
{
    /// <summary>
    /// A named log channel; every method writes one entry through its parent SmartInspect.
    /// </summary>
    public class Session
    {
        public Session(SmartInspect parent, string name)
        {
            Parent = parent;
            Name = name;
            Active = true;
            Level = Level.Debug;
        }

        public SmartInspect Parent { get; }

        public string Name { get; set; }

        public bool Active { get; set; }

        /// <summary>Entries below this level are dropped by this session.</summary>
        public Level Level { get; set; }

        /// <summary>True while this session and its parent log at all, whatever the level.</summary>
        public bool IsOn()
        {
            return Active && Parent != null && Parent.Enabled;
        }

        public bool IsOn(Level level)
        {
            return Active && Parent != null && Parent.Enabled && level >= Level && level >= Parent.Level;
        }

        protected void Send(Level level, LogEntryType type, string title, string data = null)
        {
            if (IsOn(level))
                Parent.Write(this, level, type, title, data);
        }

        private Level DefaultLevel => Parent?.DefaultLevel ?? Level.Message;

        private static string Format(string title, object[] args)
        {
            return args == null || args.Length == 0 ? title : string.Format(CultureInfo.InvariantCulture, title, args);
        }

        public void LogMessage(string title) => Send(Level.Message, LogEntryType.Message, title);
        public void LogMessage(string title, params object[] args) => Send(Level.Message, LogEntryType.Message, Format(title, args));
        public void LogWarning(string title) => Send(Level.Warning, LogEntryType.Warning, title);
        public void LogWarning(string title, params object[] args) => Send(Level.Warning, LogEntryType.Warning, Format(title, args));
        public void LogError(string title) => Send(Level.Error, LogEntryType.Error, title);
        public void LogError(string title, params object[] args) => Send(Level.Error, LogEntryType.Error, Format(title, args));
        public void LogFatal(string title) => Send(Level.Fatal, LogEntryType.Fatal, title);
        public void LogFatal(string title, params object[] args) => Send(Level.Fatal, LogEntryType.Fatal, Format(title, args));
        public void LogDebug(string title) => Send(Level.Debug, LogEntryType.Debug, title);
        public void LogDebug(string title, params object[] args) => Send(Level.Debug, LogEntryType.Debug, Format(title, args));
        public void LogVerbose(string title) => Send(Level.Verbose, LogEntryType.Verbose, title);
        public void LogVerbose(string title, params object[] args) => Send(Level.Verbose, LogEntryType.Verbose, Format(title, args));

        public void LogException(Exception ex) => LogException(Level.Error, ex?.Message, ex);
        public void LogException(string title, Exception ex) => LogException(Level.Error, title, ex);

        public void LogException(Level level, string title, Exception ex)
        {
            Send(level, LogEntryType.Exception, title, ex?.ToString());
        }

        public void LogString(string name, string value) => LogString(DefaultLevel, name, value);
        public void LogString(Level level, string name, string value) => Send(level, LogEntryType.VariableValue, name + " = \"" + value + "\"");

        public void LogDouble(string name, double value) => LogDouble(DefaultLevel, name, value);
        public void LogDouble(Level level, string name, double value) => Send(level, LogEntryType.VariableValue, name + " = " + value.ToString(CultureInfo.InvariantCulture));

        public void LogObjectValue(string name, object value) => LogObjectValue(DefaultLevel, name, value);
        public void LogObjectValue(Level level, string name, object value) => Send(level, LogEntryType.VariableValue, name + " = " + value);

        public void WatchDouble(string name, double value) => WatchDouble(DefaultLevel, name, value);
        public void WatchDouble(Level level, string name, double value) => Send(level, LogEntryType.Watch, name + " = " + value.ToString(CultureInfo.InvariantCulture));

        public void LogObject(string title, object instance) => LogObject(DefaultLevel, title, instance);

        /// <summary>Writes the public fields and properties of the instance as "name=value" lines.</summary>
        public void LogObject(Level level, string title, object instance)
        {
            if (!IsOn(level))
                return;

            var data = new StringBuilder();
            if (instance != null)
            {
                var type = instance.GetType();
                data.Append("Type=").Append(type.FullName).AppendLine();
                foreach (var field in type.GetFields())
                    data.Append(field.Name).Append('=').Append(TryGet(() => field.GetValue(instance))).AppendLine();
                foreach (var property in type.GetProperties())
                    if (property.CanRead && property.GetIndexParameters().Length == 0)
                        data.Append(property.Name).Append('=').Append(TryGet(() => property.GetValue(instance, null))).AppendLine();
            }
            else
            {
                data.Append("null");
            }
            Send(level, LogEntryType.Object, title, data.ToString());
        }

        private static object TryGet(Func<object> get)
        {
            try { return get(); }
            catch (Exception ex) { return "<" + ex.GetType().Name + ">"; }
        }

        public void LogBitmap(string title, Bitmap bitmap) => LogBitmap(DefaultLevel, title, bitmap);

        /// <summary>The text log keeps the picture's size and pixel format, not the pixels.</summary>
        public void LogBitmap(Level level, string title, Bitmap bitmap)
        {
            Send(level, LogEntryType.Graphic, title, bitmap == null ? "null" : $"{bitmap.Width}x{bitmap.Height} {bitmap.PixelFormat}");
        }

        public void LogCustomContext(string title, LogEntryType type, ViewerContext context) => LogCustomContext(DefaultLevel, title, type, context);
        public void LogCustomContext(Level level, string title, LogEntryType type, ViewerContext context) => Send(level, type, title, context?.ViewerData);

        public void EnterMethod(string methodName) => EnterMethod(DefaultLevel, methodName);
        public void EnterMethod(Level level, string methodName) => Send(level, LogEntryType.EnterMethod, methodName);
        public void LeaveMethod(string methodName) => LeaveMethod(DefaultLevel, methodName);
        public void LeaveMethod(Level level, string methodName) => Send(level, LogEntryType.LeaveMethod, methodName);

        public void EnterThread(string threadName) => EnterThread(DefaultLevel, threadName);
        public void EnterThread(Level level, string threadName) => Send(level, LogEntryType.EnterThread, threadName);
        public void LeaveThread(string threadName) => LeaveThread(DefaultLevel, threadName);
        public void LeaveThread(Level level, string threadName) => Send(level, LogEntryType.LeaveThread, threadName);
    }
}
