namespace Hud.Stats
{
    /// <summary>
    /// Marks a cell content that stays on a stats table after its player folded, when the other
    /// cells of the table are hidden.
    /// </summary>
    public interface IShouldBeShownAfterFold
    {
    }
}
