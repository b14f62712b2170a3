/*
 * Exposes font options wrapped in a Templatable model type, the model-side counterpart of the
 * templatable view model.
 */
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public interface IHasTemplatableFontOptions
    {
        Templatable<FontOptions> TemplatableFontOptions { get; set; }
    }
}
