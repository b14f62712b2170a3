using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public static class ExpansionStateExtensions
    {
        /// <summary>
        /// The expander opens as the named bool property of the settings says, and writes its state
        /// back there (and saves the settings) whenever it is expanded or collapsed.
        /// </summary>
        public static T SaveExpansionState<T>(this T expander, ConfigPopupsOnStats config, string propertyName) where T : Expander
        {
            var property = typeof(ConfigPopupsOnStats).GetProperty(propertyName);
            expander.IsExpanded = (bool)property.GetValue(config);
            RoutedEventHandler onChanged = (s, e) =>
            {
                if (e.OriginalSource != expander)
                    return;
                property.SetValue(config, expander.IsExpanded);
                config.Save();
            };
            expander.Expanded += onChanged;
            expander.Collapsed += onChanged;
            return expander;
        }
    }
}
