namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A cell content that shows one multi-entity, kept by its id.
    /// </summary>
    public interface IMultiEntityCellContent
    {
        int EntityId { get; set; }
    }
}
