using System.IO;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Stores each entity in a file named after its name and id ("name[id].ext"), so a renamed
    /// entity replaces its old file, found by the id part.
    /// </summary>
    public static class SavingByNameIdService
    {
        public static string getIdStr(int id) => $"[{id}]";

        public static string GetFileName(string name, int id, string extension) =>
            FileHelper.ReplaceRestrictedCharsInFileName(name ?? string.Empty).Replace('\\', '_') + getIdStr(id) + extension;

        public static string GetPath(string directory, string name, int id, string extension) =>
            Path.Combine(directory, GetFileName(name, id, extension));

        public static void SaveObject<T>(int id, string name, string extension, string directory, T obj, ISaveLoadObjectService saveLoadService)
        {
            DirectoryHelper.CreateIfNotExists(directory);
            var path = GetPath(directory, name, id, extension);
            var oldPath = FileHelper.FindFileName(getIdStr(id), extension, directory);
            if (oldPath != null && Path.GetFileName(oldPath) != Path.GetFileName(path))
            {
                File.Delete(oldPath);
            }

            saveLoadService.SaveObject(path, obj);
        }
    }
}
