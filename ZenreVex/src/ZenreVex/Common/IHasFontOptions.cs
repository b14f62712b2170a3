/*
 * Exposes a settable FontOptions model value for items that carry font settings.
 */
namespace ZenreVex.Common
{
    public interface IHasFontOptions
    {
        FontOptions FontOptions { get; set; }
    }
}
