namespace ZenreVex.Model.Interfaces
{
    /// <summary>
    /// Marks cell contents that show no statistics (nickname, stack sizes, notes), so they stay
    /// visible where statistics are prohibited.
    /// </summary>
    public interface IShoudBeShownIfStatisticsProhibited
    {
    }
}
