/*
 * Shared clone and edit actions for cells that refer to a multi-entity by id. The id is resolved
 * with FindEntity, cloning goes through the registered Factory for T, and both actions open the
 * registered editor service for T.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Properties;

namespace ZenreVex.PopupHudEditor
{
    public class MultiEntityCellContentHelper<T> where T : MultiEntity
    {
        public T CloneExecute(int entityId)
        {
            var entity = entityId.FindEntity<T>();

            if (entity != null)
            {
                var clonedEntity = Workflow.Get<Factory<T>>().CloneObject(entity);
                var editor = Workflow.Get<IMultiEntityEditorService<T>>();
                editor.ShowEditor(clonedEntity);
                // The clone is returned once ShowEditor returns. A missing id returns null and
                // shows no message.
                return clonedEntity;
            }

            return null;
        }

        public void EditExecute(int entityId)
        {
            var entity = entityId.FindEntity<T>();
            if (entity != null)
            {
                var editor = Workflow.Get<IMultiEntityEditorService<T>>();
                editor.ShowEditor(entity);
            }
            else
            {
                // For example, with T as Filter the message begins "Filter " followed by the
                // not-found text.
                Workflow.Get<IMessageDialogService>().ShowOkDialog(typeof(T).Name + " " + Properties.Common.NotFound);
            }
        }
    }
}
