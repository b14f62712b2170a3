/*
 * Exposes a settable FontOptionsViewModel, the view-model counterpart to the model-level font
 * options.
 */
namespace ZenreVex.Common
{
    public interface IHasFontOptionsViewModel
    {
        FontOptionsViewModel FontOptions { get; set; }
    }
}
