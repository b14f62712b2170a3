using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Common
{
    /// <summary>
    /// A value converter usable directly as a markup extension in XAML
    /// (<c>Converter={local:SomeConverter}</c>). Converting back leaves the source unchanged unless
    /// a converter overrides ConvertBack.
    /// </summary>
    public abstract class MarkupConverter : MarkupExtension, IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
