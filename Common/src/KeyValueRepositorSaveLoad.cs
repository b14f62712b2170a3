using System;
using System.Collections.Generic;
using System.IO;

namespace Common
{
    /// <summary>
    /// One file per key in a folder: the file name comes from the key, the format from the given
    /// save/load service. LoadAll reads every file with the extension; unreadable files are skipped.
    /// </summary>
    public class KeyValueRepositorSaveLoad<TKey, TValue> : IKeyValueRepositorySaveLoad<TKey, TValue> where TValue : class
    {
        private readonly string _directory;
        private readonly string _extension;
        private readonly ISaveLoadObjectService _saveLoadService;
        private readonly Func<TKey, string> _fileName;

        public KeyValueRepositorSaveLoad(string directory, string extension, ISaveLoadObjectService saveLoadService, Func<TKey, string> fileName)
        {
            _directory = directory;
            _extension = extension;
            _saveLoadService = saveLoadService;
            _fileName = fileName;
        }

        public void Save(TKey key, TValue value)
        {
            _saveLoadService.SaveObject(GetPath(key), value);
        }

        public List<TValue> LoadAll()
        {
            var result = new List<TValue>();
            if (!Directory.Exists(_directory))
                return result;

            foreach (var file in Directory.GetFiles(_directory, "*" + _extension))
            {
                var value = _saveLoadService.TryLoadObject<TValue>(file);
                if (value != null)
                    result.Add(value);
            }
            return result;
        }

        private string GetPath(TKey key)
        {
            return Path.Combine(_directory, FileHelper.ReplaceRestrictedCharsInFileName(_fileName(key)) + _extension);
        }
    }
}
