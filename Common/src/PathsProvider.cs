using System;
using System.Linq;

namespace Common
{
    /// <summary>
    /// Where each kind of saved entity lives and which file extension it has. Both follow from the
    /// entity's type name: Filter is kept in "\Filters" as "*.filter" (locked: "*.filter-locked"),
    /// Template&lt;FontOptions&gt; in "\Templates\FontOptions" as "*.template-fontoptions".
    /// Relative folders start with a backslash and are appended to the working directory.
    /// </summary>
    public static class PathsProvider
    {
        public const string LockedSuffix = "-locked";

        /// <summary>Folder of deleted entities, relative like the entity folders.</summary>
        public static string BinDirectory => "\\Bin";

        public static string MarkedHandsDir => Environment.CurrentDirectory + "\\MarkedHands";

        public static string HudProfileExtenion => ".hudprofile";

        public static string PopupProfileExtension => ".popupprofile";

        public static string FilterGroupsExtension => ".filtergroup";

        public static string GetRelativeDir<T>()
        {
            var type = typeof(T);
            if (!type.IsGenericType)
                return "\\" + Plural(type.Name);

            return "\\" + Plural(GenericName(type)) + string.Concat(type.GetGenericArguments().Select(a => "\\" + a.Name));
        }

        public static string GetAbsoluteDir<T>()
        {
            return Environment.CurrentDirectory + GetRelativeDir<T>();
        }

        public static string GetExtension<T>()
        {
            var type = typeof(T);
            var name = type.IsGenericType
                ? GenericName(type) + string.Concat(type.GetGenericArguments().Select(a => "-" + a.Name))
                : type.Name;
            return "." + name.ToLowerInvariant();
        }

        public static string GetExtensionLocked<T>()
        {
            return GetExtension<T>() + LockedSuffix;
        }

        private static string GenericName(Type type)
        {
            var name = type.Name;
            var tick = name.IndexOf('`');
            return tick < 0 ? name : name.Substring(0, tick);
        }

        private static string Plural(string name)
        {
            return name.EndsWith("s") ? name : name + "s";
        }
    }
}
