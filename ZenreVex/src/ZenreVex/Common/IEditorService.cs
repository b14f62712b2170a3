/*
 * Editor for entities of type T, offering a plain show call and a dialog call that returns an
 * entity.
 */
namespace ZenreVex.Common
{
    public interface IEditorService<T>
    {
        void ShowEditor(T entity);
        T ShowEditorDialog(T entityToEdit);
    }
}
