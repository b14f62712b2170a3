using System;

namespace ZenreVex.Common {
    /// <summary>
    /// Culture code of a language (Languages), read through LanguageHelper.GetLocale.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocaleAttribute : Attribute {
        public string Value { get; private set; }
        public LocaleAttribute(string value) => Value = value;
    }
}
