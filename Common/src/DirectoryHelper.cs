using System;
using System.IO;
using System.Linq;

namespace Common
{
    public static class DirectoryHelper
    {
        /// <summary>The user's local application data folder (%LOCALAPPDATA%).</summary>
        public static string AppDataLocal => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        /// <summary>Creates the folder and any missing parents; an empty path is ignored.</summary>
        public static void CreateIfNotExists(this string directory)
        {
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                Directory.CreateDirectory(directory);
        }

        public static void DeleteIfExists(string directory)
        {
            if (Directory.Exists(directory))
                Directory.Delete(directory, true);
        }

        /// <summary>Deletes everything inside the folder and keeps the folder itself.</summary>
        public static void ClearDirectory(string directory)
        {
            if (!Directory.Exists(directory))
                return;

            foreach (var file in Directory.GetFiles(directory))
            {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }
            foreach (var subDirectory in Directory.GetDirectories(directory))
                Directory.Delete(subDirectory, true);
        }

        /// <summary>True when the folder is missing or holds no file and no subfolder.</summary>
        public static bool NotExistOrEmpty(string directory)
        {
            return !Directory.Exists(directory) || !Directory.EnumerateFileSystemEntries(directory).Any();
        }

        /// <summary>
        /// Copies the files of sourceDirectory into destinationDirectory, overwriting; with
        /// AllDirectories the subfolder structure is copied too.
        /// </summary>
        public static void CopyFiles(string sourceDirectory, string destinationDirectory, SearchOption searchOption)
        {
            var sourceRoot = Path.GetFullPath(sourceDirectory);
            foreach (var file in Directory.GetFiles(sourceRoot, "*", searchOption))
            {
                var relative = file.Substring(sourceRoot.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                var target = Path.Combine(destinationDirectory, relative);
                CreateIfNotExists(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }

        /// <summary>The absolute folder of a file path.</summary>
        public static string GetDirectoryAbsolutePath(string filePath)
        {
            return Path.GetDirectoryName(Path.GetFullPath(filePath));
        }
    }
}
