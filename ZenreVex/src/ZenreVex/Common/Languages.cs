/*
 * UI languages, with each member tagged with a culture code through the Locale attribute.
 */
namespace ZenreVex.Common
{
    public enum Languages
    {
        [Locale("en")]
        English,
        [Locale("ru")]
        Русский
    }
}
