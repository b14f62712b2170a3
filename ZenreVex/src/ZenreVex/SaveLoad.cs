using System;
using System.IO;
using Common;
using ZenreVex.Common;
using ZenreVex.Hud;

namespace ZenreVex {
    /// <summary>
    /// Provides access to Save/Load methods depended by SaveAttribute.
    /// </summary>
    public static class SaveLoad {
        /// <summary>
        /// Save given object to path with save method from SaveAttribute 
        /// </summary>
        public static string SaveSingleton(this object obj) {
            SaveAttribute attrData = obj.GetAttribute<SaveAttribute>();

            // Only Proto is handled; any other SaveMethod throws instead of silently skipping the
            // save.
            if (attrData.SaveMethod == SaveMethods.Proto) {
                string path = FileSystem.ToAbsolutePath(attrData.Path, Environment.CurrentDirectory);
                ProtoHelper.SerializeToFileOverwrite(path, obj);
                return path;
            }

            throw new NotImplementedException($"Saving by {attrData.SaveMethod} is not implemented");
        }

        /// <summary>
        /// Load singleton by save path and save method from SaveAttribute
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T LoadSingleton<T>() where T : new() {
            SaveAttribute attrData = typeof(T).GetAttribute<SaveAttribute>();

            // The existence check uses the path as stored, while the read resolves it against the
            // current directory, so a relative path is checked relative to the process working
            // directory.
            if (!File.Exists(attrData.Path)) {
                // A missing file yields a fresh default instance, and OnLoaded is not called for
                // it.
                return new T();
            }

            T res;
            if (attrData.SaveMethod == SaveMethods.Proto) {
                res = ProtoHelper.DeserializeFromFile<T>(FileSystem.ToAbsolutePath(attrData.Path, Environment.CurrentDirectory));
            } else {
                throw new NotImplementedException($"Loading by {attrData.SaveMethod} is not implemented");
            }

            // OnLoaded runs only after a successful deserialize, so types can rebuild derived
            // state from loaded fields.
            if (res is IHasOnLoaded onLoaded) {
                onLoaded.OnLoaded();
            }

            return res;
        }
    }
}
