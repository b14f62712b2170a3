/*
 * Preflop range export formats numbered 1 to 3, so the default value 0 names no format.
 */
namespace ZenreVex.DataView.Services
{
    public enum ExportPreflopRangeFormats
    {
        SimplePostflop = 1,
        PioSolver = 2,
        CardrunnersEV = 3
    }
}
