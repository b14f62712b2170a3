/*
 * Exposes font options as a templatable view model parameterized by the FontOptions model and its
 * view model.
 */
namespace ZenreVex.Common
{
    public interface IHasTemplatableFontOptionsViewModel
    {
        TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions { get; set; }
    }
}
