/*
 * Keeps an in-memory set of entities of one type and mirrors it to files in a directory. Entities
 * are held both in a dictionary keyed by Id and in a list, and the add and remove paths update
 * both. Loading reads plain and locked (encrypted) files. Saving picks the writer by the entity's
 * IsLocked flag and then publishes a saved event, while removals publish a deleted event. A bin
 * directory holds files moved out by MoveToBin and brought back by RestoreFromBin.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Common;
using Gurock.SmartInspect;
using HandModels;
using ZenreVex.Common;
using ZenreVex.Model;

namespace Placeholders
{
    public class EntityRepository<T> where T : MultiEntity
    {
        /// <summary>
        /// Extension for unlocked files. Locked files use
        /// PathsProvider.GetExtensionLocked&lt;T&gt;() instead, and both are used for path building
        /// and by LoadAll.
        /// </summary>
        private string _extension;
        private readonly string _binDirectory;
        /// <summary>
        /// Default directory, used for new entities with a blank PathDirectory and as the fallback
        /// wherever PathDirectory is null.
        /// </summary>
        private string _directory;
        private ISaveLoadObjectService _saveObjectService;

        /// <summary>
        /// Kept in step with Entities by Add, RemoveFromMemory, Rebuild and Overwrite. Add throws
        /// on a duplicate Id because Dictionary.Add does.
        /// </summary>
        public Dictionary<int, T> EntitiesById;
        public List<T> Entities;//necessary only for fast iteration

        /// <summary>
        /// Taken only by Save and ListEntities; the other members read and change the collections
        /// without it.
        /// </summary>
        public object SyncLock;

        /// <summary>
        /// Sets up only the collections and the lock; the directories, extension and save service
        /// stay null.
        /// </summary>
        protected EntityRepository()
        {
            EntitiesById = new Dictionary<int, T>();
            Entities = new List<T>();
            SyncLock = new object();
        }

        /// <summary>
        /// Takes the directory, extension and bin directory for T from PathsProvider, with a
        /// SaveLoadObjectProto as the save service.
        /// </summary>
        public EntityRepository(params T[] objects) : this(new SaveLoadObjectProto(), 
            PathsProvider.GetAbsoluteDir<T>(), PathsProvider.GetExtension<T>(), PathsProvider.BinDirectory, objects)
        {
        }

        public EntityRepository(ISaveLoadObjectService saveObjectService, string directory, string extension, 
            string binDirectory, params T[] objects)
        {
            EntitiesById = new Dictionary<int, T>();
            Entities = new List<T>();
            SyncLock = new object();
            
            _directory = directory;
            _extension = extension;
            _binDirectory = binDirectory;
            _saveObjectService = saveObjectService;
            
            // Creating the directory up front lets LoadAll list files and Save write them on a
            // first start.
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // Initial objects go through Add, so a repeated Id throws and a blank PathDirectory is
            // set to the directory.
            foreach (var obj in objects)
            {
                Add(obj);
            }
        }
        
        /// <summary>
        /// Load all from directory
        /// </summary>
        public EntityRepository<T> LoadAll(bool loadSubdirs, Session session = null)
        {
            // Both the locked and the plain extension are searched; Union drops any path matched
            // by both patterns, so no file is loaded twice.
            var extension = PathsProvider.GetExtensionLocked<T>();
            IEnumerable<string> filesPathsSource = Directory.GetFiles(_directory, "*" + extension, 
                loadSubdirs ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            filesPathsSource = filesPathsSource.Union(Directory.GetFiles(_directory, 
                "*" + _extension,
                loadSubdirs ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
            foreach (var filePath in filesPathsSource)
            { 
                try
                {
                    var obj = LoadFile(filePath);
                    if (obj == null)
                    {
                        session?.LogWarning("Can't load " + filePath);
                    }
                    else
                    {
                        // PathDirectory is taken from the loaded file's path before the Id checks
                        // run.
                        obj.PathDirectory = DirectoryHelper.GetDirectoryAbsolutePath(filePath);
                        // Entities with Id 0, or with an Id already held, are skipped without a
                        // warning, so the first file read for an Id wins.
                        if (!EntitiesById.ContainsKey(obj.Id) && obj.Id != 0)
                        {
                            Add(obj);
                        }
                    }
                }
                catch (FileLoadException)
                {
                    session?.LogWarning("FileLoadException while loading " + filePath);
                }
                catch (CryptographicException)
                {
                    session?.LogWarning("CryptographicException while loading " + filePath);
                }
            }
            // Returns the repository itself so loading can be chained after construction.
            return this;
        }
        
        public T Add(T obj)
        {
            // A blank PathDirectory is replaced with the default directory so that Save and
            // GetSavePath have a folder.
            if (string.IsNullOrWhiteSpace(obj.PathDirectory))
            {
                obj.PathDirectory = _directory;
            }
            
            EntitiesById.Add(obj.Id, obj);
            Entities.Add(obj);

            return obj;
        }

        /// <summary>
        /// Saves 
        /// </summary>
        public void AddAndSave(T obj)
        {
            AddIfMissing(obj);
            Save(obj);
        }
        
        /// <summary>
        /// Adds if not exists
        /// </summary>
        public void AddIfMissing(T obj)
        {
            if (!EntitiesById.ContainsKey(obj.Id))
            {
                 Add(obj);
            }
        }

        /// <summary>
        /// Removes the object from the dictionary and from the list independently. It publishes
        /// MultiEntityDeleted only if either one held it and returns whether anything was removed.
        /// </summary>
        public bool RemoveFromMemory(T obj)
        {
            var removed = false;
            if (EntitiesById.ContainsKey(obj.Id))
            {
                EntitiesById.Remove(obj.Id);
                removed = true;
            }

            if (Entities.Contains(obj))
            {
                Entities.Remove(obj);
                removed = true;
            }

            if (removed)
            {
                Workflow.EventAggregator.GetEvent<MultiEntityDeleted<T>>().Publish(obj);
            } 
            return removed;
        }

        public bool Delete(T obj)
        {
            // The non-short-circuit & makes both the file deletion and the memory removal run; the
            // result is true only when a file existed and the object was in memory.
            return DeleteFile(obj) & RemoveFromMemory(obj);
        }

        public virtual void Save(T obj)
        {
            // The lock serialises saves from different threads, and the saved event is published
            // while the lock is still held.
            lock (SyncLock)  //because there were errors, while saving
            {
                if (obj.IsLocked)
                {
                    EncryptedFileStore.SaveToFile(obj, obj.PathDirectory);
                }
                else
                {
                    // Unlocked entities are written by name and Id with the plain extension,
                    // falling back to the default directory when PathDirectory is null.
                    SavingByNameIdService.SaveObject(obj.Id, obj.Name, _extension, obj.PathDirectory ?? _directory, 
                        obj, _saveObjectService);
                }
                Workflow.EventAggregator.GetEvent<MultiEntitySaved<T>>().Publish(obj);
            }
        }
        
        public T LoadFile(string filePath)
        {
            // The loader is chosen by file suffix: the locked extension means an encrypted file,
            // and anything else goes to the save service.
            if (filePath.EndsWith(PathsProvider.GetExtensionLocked<T>()))
            {
                return EncryptedFileStore.LoadFromFile<T>(filePath);
            }

            return _saveObjectService.TryLoadObject<T>(filePath);
        }
        
        public T GetById(int id)
        {
            var obj = FindById(id);
            if (obj == null)
                throw new InvalidOperationException($"{typeof(T).Name} with id {id} not found");
            return obj;
        }
        
        public virtual T FindById(int id)
        {
            T obj = null;
            EntitiesById.TryGetValue(id, out obj);
            return obj;
        }
        
        public virtual T GetByName(string name)
        {
            var obj = FindByName(name);
            if (obj == null)
                throw new InvalidOperationException(typeof(T).Name + " with name \"" + name + "\" not found in repository");
            return obj;
        }
        
        /// <summary>
        /// Returns the first entity whose name is exactly equal, in dictionary enumeration order,
        /// or null.
        /// </summary>
        public virtual T FindByName(string name)
        {
            foreach (var obj in EntitiesById.Values.Where(o => o.Name == name))
            {
                return obj;
            }

            return null;
        }

        public bool DeleteFile(T obj)
        {
            // The path is built from the entity's current name, Id and lock state, so a file saved
            // under an earlier name or lock state is not found.
            var path = GetSavePath(obj);
            if (File.Exists(path))
            {
                File.Delete(path);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Entities not found in the given list by Contains are collected first, because removing
        /// from EntitiesById while enumerating it would throw.
        /// </summary>
        public void DeleteExcept(List<T> objects)
        {
            var objectsToRemove = new List<T>();
            foreach (var obj in EntitiesById.Values)
            {
                if (!objects.Contains(obj))
                {
                    objectsToRemove.Add(obj);    
                }
            }

            foreach (var obj in objectsToRemove)
            {
                RemoveFromMemory(obj);
                DeleteFile(obj);
            }
        }
        
        /// <summary>
        /// Deletes every current file, empties both collections, then adds and saves each new
        /// object. An exception is logged as a warning and stops the remaining steps, leaving the
        /// repository partly rebuilt.
        /// </summary>
        public void Rebuild(List<T> newObjects)
        {
            try
            {
                // ToList iterates a copy of the list.
                Entities.ToList().ForEach(DeleteAndSuppressSaveException);
                
                EntitiesById.Clear();
                Entities.Clear();

                foreach (var obj in newObjects)
                {
                    Add(obj);    
                    Save(obj);
                } 
            }
            catch (Exception ex)
            {
                var tt = typeof(T).ToString();
                Logger.Main.LogExceptionUnique("in Rebuild repository " + tt, ex, "rebuildrep", Level.Warning);
            }
        }

        /// <summary>
        /// Restore object from bin
        /// </summary>
        public void RestoreFromBin(T obj)
        {
            try
            {
                // If the move throws, the entity is not re-added to memory and the failure is only
                // logged.
                FileHelper.MoveFileToAnotherDir(GetBinPath(obj), obj.PathDirectory ?? _directory);
                AddIfMissing(obj);
            }
            catch (Exception ex)
            {
                Logger.Main.LogExceptionUnique("in Repository.RestoreFromBin", ex, null, Level.Warning);
            }
        }

        /// <summary>
        /// Moves to Bin
        /// </summary>
        public void MoveToBin(T obj)
        {
            try
            {
                // The entity leaves memory before its file moves, so if the move fails it stays
                // out of memory while its file stays in place.
                RemoveFromMemory(obj);
                FileHelper.MoveFileToAnotherDir(GetSavePath(obj), _binDirectory);
            }
            catch (Exception ex)
            {
                Logger.Main.LogExceptionUnique("in Repository.DeleteToBin", ex, null, Level.Warning);
            }
        }

        public string GetSavePath(T obj)
        {
            return SavingByNameIdService.GetPath(obj.PathDirectory ?? _directory, 
                obj.Name, obj.Id, GetEntityExtension(obj));
        }
        
        public string GetBinPath(T obj)
        {
            return SavingByNameIdService.GetPath(_binDirectory, obj.Name, obj.Id, GetEntityExtension(obj));
        }

        public string GetEntityExtension(T obj)
        {
            return obj.IsLocked ? PathsProvider.GetExtensionLocked<T>() : _extension;
        }

        /// <summary>
        /// True when an entity with a different Id already uses the name; the caller's own Id is
        /// excluded, so keeping its current name does not count.
        /// </summary>
        public bool HasDuplicateName(int id, string name)
        {
            return EntitiesById.Values.Where(r => r.Name == name && r.Id != id).Count() > 0;
        }
        
        public bool ContainsId(int id)
        {
            return FindById(id) != null;
        }
        
        /// <summary>
        /// False for an unknown Id or for a base entity.
        /// </summary>
        public bool CanDelete(int id)
        {
            if (!EntitiesById.TryGetValue(id, out var obj))
                return false;
            return !obj.IsBase;
        }

        /// <summary>
        /// Lazy: matches are taken from a snapshot, and each one is removed from memory only when
        /// the caller reaches it. Stopping early leaves the rest in place, and no file is touched.
        /// </summary>
        public IEnumerable<T> Filter(Func<T, bool> predicate)
        {
            foreach (var t in Entities.Where(predicate).ToList())
            {
                RemoveFromMemory(t);
                yield return t;
            }
        }

        /// <summary>
        /// Requires equal names and different Ids. Example: objectToOverwrite has Id 7 and
        /// objectToIgnore has Id 3, both named A. Id 7's file and entries are deleted and the Id 3
        /// object leaves the list. The overwriting object then takes Id 3, replaces the Id 3 entry
        /// in the dictionary and is saved under Id 3.
        /// </summary>
        public void Overwrite(T objectToOverwrite, T objectToIgnore)
        {
            if (objectToOverwrite.Name != objectToIgnore.Name)
            {
                throw new InvalidOperationException("Overwriting entities with different names is not supported. \"" +
                                                    objectToOverwrite.Name + "\", \"" + objectToIgnore.Name + "\"");
            }
            if (objectToOverwrite.Id == objectToIgnore.Id)
            {
                throw new InvalidOperationException("Owerwriting entities with the same Ids is not supported");
            }
            
            Delete(objectToOverwrite);
            
            Entities.Remove(objectToIgnore);

            objectToOverwrite.Id = objectToIgnore.Id;
            EntitiesById[objectToIgnore.Id] = objectToOverwrite;
            Entities.Add(objectToOverwrite);

            Save(objectToOverwrite);
        }

        /// <summary>
        /// Returns a copy taken under SyncLock, so callers can iterate over it while the repository
        /// changes.
        /// </summary>
        public List<T> ListEntities()
        {
            lock (SyncLock)
            {
                return Entities.ToList();
            }
        }

        private void DeleteAndSuppressSaveException(T obj)
        {
            DeleteFile(obj);
        }
    }
}
