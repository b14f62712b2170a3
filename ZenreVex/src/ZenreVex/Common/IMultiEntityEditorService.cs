namespace ZenreVex.Common
{
    /// <summary>
    /// Opens the editor of a multi-entity type, also by the entity's id.
    /// </summary>
    public interface IMultiEntityEditorService<T> : IEditorService<T> where T : MultiEntity
    {
        void ShowEditor(int entityId);
    }
}
