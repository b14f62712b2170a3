/*
 * Creates and clones repository entities of one type. Each new object gets a fresh unique Id and
 * the configured base flag. It is then added to the repository taken from Workflow, saved, and
 * announced with a created or cloned event. FactoryWithDialogs puts dialogs in front of creating,
 * finding and deleting.
 */
using System;
using System.Linq;
using System.Windows;
using Common;
using Common.ObjectCopier;
using Placeholders;

namespace ZenreVex.Common
{
    public class Factory<T> where T : MultiEntity
    {
        protected EntityRepository<T> Repository;
        protected IObjectCopier IObjectCopier;
        /// <summary>
        /// Value written to IsBase on every object this factory creates or clones.
        /// </summary>
        protected readonly bool ToCreateBaseObject;

        public Factory() : this(new ObjectCopierProto(), GlobalConfig.AllowCreateBaseEntities)
        {
        }

        public Factory(IObjectCopier objectCopier, bool toCreateBaseObject)
        {
            // The repository is resolved once from Workflow at construction and used by every
            // later call.
            Repository = Workflow.Get<EntityRepository<T>>();
            IObjectCopier = objectCopier;
            ToCreateBaseObject = toCreateBaseObject;
        }
        
        public T CreateObject()
        {
            return CreateObject("new name");
        }
        
        /// <summary>
        /// Activator needs a public parameterless constructor on T and throws otherwise.
        /// </summary>
        public virtual T CreateObject(string newName)
        {
            return CreateObject((T)Activator.CreateInstance(typeof(T)), newName);
        }
        
        public virtual T CreateObject(T template, string newName = null)
        {
            // A non-blank name is made unique against all names in the repository. A null name
            // keeps the template's own name, and a whitespace-only name is used as given.
            if (!string.IsNullOrWhiteSpace(newName))
            {
                newName = UniqueNameHelper.CreateNewName(newName, 
                    Repository.Entities.Select(e => e.Name).ToList());
            }

            template.Id = IdHelper.GenerateUniqueId();
            template.Name = newName ?? template.Name;
            template.IsBase = ToCreateBaseObject;
            
            // Add runs before Save because it fills a blank PathDirectory, which Save uses as the
            // target folder.
            Repository.Add(template);
            Repository.Save(template);
            
            Workflow.EventAggregator.GetEvent<MultiEntityCreated<T>>().Publish(template);

            return template;
        }

        public virtual T CloneObject(T obj2clone)
        {
            // The copy keeps the source's name unchanged, with no uniqueness check.
            return CloneObject(obj2clone.Name, obj2clone);
        }

        public virtual T CloneObject(string newName, T obj2clone)
        {
            return CloneObject(newName, obj2clone, true);
        }

        public virtual T CloneObject(string newName, T obj2clone, bool toSave)
        {
            var objectCopier = new ObjectCopierProto();
            // The copy keeps the source's folder but gets a new Id, so it is saved as a separate
            // file beside the source.
            var newObject = IObjectCopier.Clone(obj2clone);
            newObject.Id = IdHelper.GenerateUniqueId();
            newObject.Name = newName ?? newObject.Name;
            newObject.IsBase = ToCreateBaseObject;
            newObject.PathDirectory = obj2clone.PathDirectory;

            Repository.Add(newObject);
            if (toSave)
            {
                Repository.Save(newObject);
                
            }

            // The event carries both the source and the copy, and it is published even when toSave
            // is false.
            Workflow.EventAggregator.GetEvent<MultiEntityCloned<T>>().Publish(
                new MultiEntityClonedEventArgs<T>(obj2clone, newObject));

            return newObject;
        }
    }
    
    public class FactoryWithDialogs<T> : Factory<T> where T : MultiEntity, new()
    {
        private IMultiEntityDialogService _multiEntityDialogService  = Workflow.Get<IMultiEntityDialogService>();

        protected FactoryWithDialogs()
        {
            
        }

        public FactoryWithDialogs(IObjectCopier objectCopier, bool toCreateBaseObject) : base(objectCopier, toCreateBaseObject)
        {
        }

        public T CreateWithDialog()
        {
            var newRangeName = _multiEntityDialogService.ShowNewNameDialog<T>();

            // A null name from the dialog returns null without creating anything.
            if (newRangeName != null)
            {
                return CreateObject(newRangeName);
            }

            return null;
        }
        
        public T LoadByDialog()
        {
            return _multiEntityDialogService.ShowSearchDialog<T>();
        }

        public bool DeleteWithDialog(T obj)
        {
            // Base entities can be deleted only when the global config allows base entities.
            if (obj.IsBase && !GlobalConfig.AllowCreateBaseEntities)
            {
                Workflow.Get<IMessageDialogService>().ShowOkDialog(
                    Properties.Common.YouCantDeleteBase + " " + obj.GetEntityTypeName());
                return false;
            }
            
            // Only a Yes answer deletes both file and memory entry; No and Cancel return false.
            if (Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(
                Properties.Common.AreYouSureDelete + " \"" + obj.Name + "\"?", false) == MessageBoxResult.Yes)
            { 
                Workflow.Get<EntityRepository<T>>().Delete(obj);
                return true;
            }

            return false;
        }
    }
}
