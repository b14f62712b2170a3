using System;
using System.IO;
using ZenreVex.Config;

namespace App.Choices
{
    /// <summary>
    /// GUIDs kept by name, each in its own file in the config folder; a missing or unreadable file
    /// reads as null.
    /// </summary>
    public static class GuidStorage
    {
        private static string GetPath(string name) => Path.Combine(Directories.Config, name + ".guid");

        public static Guid? Read(string name)
        {
            try
            {
                var path = GetPath(name);
                if (!File.Exists(path))
                    return null;
                return Guid.TryParse(File.ReadAllText(path).Trim(), out var value) ? value : (Guid?)null;
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        public static void Write(Guid value, string name)
        {
            Directory.CreateDirectory(Directories.Config);
            File.WriteAllText(GetPath(name), value.ToString());
        }
    }
}
