using System.IO;
using System.Linq;

namespace Common
{
    public static class FileHelper
    {
        private static readonly char[] RestrictedFileNameChars = { '<', '>', ':', '"', '/', '|', '?', '*' };

        /// <summary>The folder part of a path ("" for a bare file name).</summary>
        public static string GetDirFromPath(string path)
        {
            return Path.GetDirectoryName(path) ?? string.Empty;
        }

        /// <summary>The file name with its extension, without the folder.</summary>
        public static string GetJustFileName(string path)
        {
            return Path.GetFileName(path);
        }

        public static void RemoveIfExists(string path)
        {
            if (File.Exists(path))
                File.Delete(path);
        }

        /// <summary>Creates the folder a file path points into, if missing, and returns the path.</summary>
        public static string CreateDirectory(string filePath)
        {
            var dir = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            return filePath;
        }

        /// <summary>The same file name placed in another folder.</summary>
        public static string GetFilePathInAnotherDir(string filePath, string directory)
        {
            return Path.Combine(directory, Path.GetFileName(filePath));
        }

        /// <summary>Moves the file into the folder (created if missing), replacing a file of the same name.</summary>
        public static void MoveFileToAnotherDir(string filePath, string directory)
        {
            DirectoryHelper.CreateIfNotExists(directory);
            var target = GetFilePathInAnotherDir(filePath, directory);
            RemoveIfExists(target);
            File.Move(filePath, target);
        }

        /// <summary>
        /// The first file in the folder whose name contains namePart and ends with the extension,
        /// or null.
        /// </summary>
        public static string FindFileName(string namePart, string extension, string directory)
        {
            if (!Directory.Exists(directory))
                return null;

            return Directory.EnumerateFiles(directory, "*" + extension)
                .FirstOrDefault(f => Path.GetFileName(f).Contains(namePart));
        }

        /// <summary>
        /// Replaces characters that a Windows file name can't hold with '_'. Backslashes stay, so a
        /// relative path keeps its folders.
        /// </summary>
        public static string ReplaceRestrictedCharsInFileName(string fileName)
        {
            var chars = fileName.ToCharArray();
            for (var i = 0; i < chars.Length; i++)
            {
                if (chars[i] < ' ' || RestrictedFileNameChars.Contains(chars[i]))
                    chars[i] = '_';
            }
            return new string(chars);
        }

        /// <summary>True when the first non-blank character of the file is '&lt;' (an XML hand history).</summary>
        public static bool IsInXmlFormat(this string filePath)
        {
            using (var reader = new StreamReader(filePath, true))
            {
                int c;
                while ((c = reader.Read()) != -1)
                {
                    if (!char.IsWhiteSpace((char)c) && c != '\uFEFF')
                        return c == '<';
                }
            }
            return false;
        }
    }
}
