using System;
using System.IO;

namespace Common
{
    /// <summary>
    /// File handling shared by the proto, JSON and XML services: Load throws on a missing or bad
    /// file, TryLoad returns default(T) instead; Save creates the folder and replaces the file
    /// only after the new content was written completely.
    /// </summary>
    public abstract class SaveLoadObjectBase : ISaveLoadObjectService
    {
        protected abstract T Read<T>(Stream stream);

        protected abstract void Write<T>(Stream stream, T obj);

        public T LoadObject<T>(string path)
        {
            using (var stream = File.OpenRead(path))
                return Read<T>(stream);
        }

        public T TryLoadObject<T>(string path)
        {
            if (!File.Exists(path))
                return default(T);

            try
            {
                return LoadObject<T>(path);
            }
            catch (Exception ex)
            {
                Logger.Main.LogExceptionUnique($"Can't load {typeof(T).Name} from {path}", ex, null, Gurock.SmartInspect.Level.Warning);
                return default(T);
            }
        }

        public void SaveObject<T>(string path, T obj)
        {
            DirectoryHelper.CreateIfNotExists(FileHelper.GetDirFromPath(path));
            var tempPath = path + ".tmp";
            using (var stream = File.Create(tempPath))
                Write(stream, obj);

            if (File.Exists(path))
                File.Delete(path);
            File.Move(tempPath, path);
        }

        public bool TrySaveObject<T>(string path, T obj)
        {
            try
            {
                SaveObject(path, obj);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Main.LogExceptionUnique($"Can't save {typeof(T).Name} to {path}", ex, null, Gurock.SmartInspect.Level.Warning);
                return false;
            }
        }
    }
}
