/*
 * A ContentControl that exposes a bindable ResetToDefaultCommand dependency property, null by
 * default, so the hosting markup can attach a reset action to the wrapped configuration content.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace ZenreVex.Config
{
    public class ConfigContainer : ContentControl
    {
        public static readonly DependencyProperty ResetToDefaultCommandProperty = DependencyProperty.Register("ResetToDefaultCommand", typeof(ICommand), typeof(ConfigContainer), new PropertyMetadata(null));
        public ICommand ResetToDefaultCommand
        {
            get { return (ICommand)GetValue(ResetToDefaultCommandProperty); }
            set { SetValue(ResetToDefaultCommandProperty, value); }
        }
    }
}
