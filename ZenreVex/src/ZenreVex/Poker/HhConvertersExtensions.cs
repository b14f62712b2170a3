/*
 * Gives HhConverters values a display name by reading their NameAttribute through a static
 * EnumAttributesCache.
 */
using Common;
using ZenreVex.Common;

namespace ZenreVex.Poker
{
    public static class HhConvertersExtensions
    {
        private static readonly EnumAttributesCache<HhConverters, NameAttribute> Attributes =
            new EnumAttributesCache<HhConverters, NameAttribute>();

        public static string Name(this HhConverters converter)
        {
            var attribute = Attributes.GetValue(converter);

            // Without the attribute the enum identifier is returned, so the name is never null.
            return attribute?.Value ?? converter.ToString();
        }

        public static string DownloadLinkRu(this HhConverters hhConverter)
        {
            return "http://google.com";
        }

        public static string DownloadLinkEn(this HhConverters hhConverter)
        {
            return "http://google.com";
        }
    }
}
