using System.Globalization;
using System.Linq;
using Common;
using ZenreVex.Config;

namespace ZenreVex.Common
{
    /// <summary>
    /// Resolves the program's language: the stored choice (ConfigLanguage) or, without one, the
    /// language of the system's UI culture, and the culture code (Locale) of each language.
    /// </summary>
    public static class LanguageHelper
    {
        private static readonly EnumAttributesCache<Languages, LocaleAttribute> Locales = new EnumAttributesCache<Languages, LocaleAttribute>();

        /// <summary>
        /// The culture code of the language, e.g. "en" or "ru".
        /// </summary>
        public static string GetLocale(Languages language)
        {
            return Locales.GetValue(language).Value;
        }

        /// <summary>
        /// The language whose locale matches the system's UI culture; English when none does.
        /// </summary>
        public static Languages GetDefaultLanguage()
        {
            string system = CultureInfo.InstalledUICulture.TwoLetterISOLanguageName;
            return EnumHelper.GetValues<Languages>().FirstOrDefault(l => GetLocale(l) == system);
        }

        /// <summary>
        /// Called at start before any window or resource is loaded: every thread of the program
        /// reads its resources in the language the settings resolve to.
        /// </summary>
        public static void OnPreviewApplicationLoading()
        {
            var culture = new CultureInfo(GetLocale(ConfigLanguage.I.Language));
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            CultureInfo.CurrentUICulture = culture;
        }
    }
}
