/*
 * Writes object state to a Gurock SmartInspect session as a key-value list entry, choosing members
 * either by attribute type or by caller-supplied predicates.
 */
using System;
using System.Linq;
using System.Reflection;
using Common;
using Gurock.SmartInspect;
using HandModels;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    // Log useful info to smartInspect log
    public static class LogExtensions
    {
        public static void LogHandInitialDisplayData(this Session logSession, HandRecord hand, Level level = Level.Verbose)
        {
        }

        /// <summary>
        /// A property or field is logged when one of its attributes has exactly one of the listed
        /// types; attributes derived from a listed type do not match.
        /// </summary>
        public static void LogObjectByAttrtibutes<T>(this Session ses, string title, T obj, params Type[] attributesToLog)
        {
            LogObject(ses, title, obj,
                prop =>
                    prop.GetCustomAttributes()
                        .Any(attr => attributesToLog.Contains(attr.GetType()) && !attributesToLog.Contains(typeof(LogIgnoreAttribute))),
                field =>
                    field.GetCustomAttributes()
                        .Any(attr => attributesToLog.Contains(attr.GetType()) && !attributesToLog.Contains(typeof(LogIgnoreAttribute))));
        }

        /// <summary>
        /// Reflects over the public properties and fields of the static type T, not the runtime
        /// type of obj, so members added by a subclass are skipped. A null predicate logs every
        /// member of that kind, and all values go out as a single Object entry under title.
        /// </summary>
        public static void LogObject<T>(this Session ses, string title, T obj,
            Func<System.Reflection.PropertyInfo, bool> toLogProperty, Func<System.Reflection.FieldInfo, bool> toLogField)
        {
            var vlvCtx = new ValueListViewerContext();
            foreach (var prop in typeof(T).GetProperties())
            {
                if (toLogProperty == null || toLogProperty(prop))
                {
                    vlvCtx.AppendKeyValue(prop.Name, prop.GetValue(obj));
                }
            }

            foreach (var field in typeof(T).GetFields())
            {
                if (toLogField == null || toLogField(field))
                {
                    vlvCtx.AppendKeyValue(field.Name, field.GetValue(obj));
                }
            }

            ses.LogCustomContext(title, LogEntryType.Object, vlvCtx);
        }
    }
}
