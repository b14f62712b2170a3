/*
 * A Control with two untyped dependency properties, CurrentValue and DefaultValue, both null by
 * default, for its template or triggers to compare; the class itself compares nothing.
 */
namespace ZenreVex.Common
{
    using System.Windows;
    using System.Windows.Controls;

    public class DefaultValueMarker : Control
    {
        public object CurrentValue
        {
            get { return (object)GetValue(CurrentValueProperty); }
            set { SetValue(CurrentValueProperty, value); }
        }

        public static readonly DependencyProperty CurrentValueProperty =
            DependencyProperty.Register("CurrentValue", typeof(object), typeof(DefaultValueMarker), new PropertyMetadata(null));



        public object DefaultValue
        {
            get { return (object)GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }

        public static readonly DependencyProperty DefaultValueProperty =
            DependencyProperty.Register("DefaultValue", typeof(object), typeof(DefaultValueMarker), new PropertyMetadata(null));
    }
}
