/*
 * Builds a settings panel at runtime from the type in ConfigType. Every public instance field
 * becomes one DockPanel row, unless it carries an AutoViewAttribute with IsIngored set; each row
 * has a title on the left and an editor on the right, and separators divide the rows. The editor
 * is chosen from the field's type and name suffix, and each editor binds by the field's name to
 * the DataContext. That object must therefore expose properties with the same names as the config
 * fields. A type named after ConfigType plus "ViewModel" can also supply Available-prefixed option
 * lists.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using ZenreVex.Common;
using ZenreVex.Properties;

namespace ZenreVex.Config
{
    public class ConfigAutoView : StackPanel
    {
        /// <summary>
        /// Read only once, in OnInitialized; the metadata has no change callback, so setting it
        /// afterwards does not rebuild the rows.
        /// </summary>
        public static readonly DependencyProperty ConfigTypeProperty = DependencyProperty.Register("ConfigType", typeof(Type), typeof(ConfigAutoView), new PropertyMetadata(null));
        public Type ConfigType { get => (Type)GetValue(ConfigTypeProperty); set => SetValue(ConfigTypeProperty, value); }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // ConfigType must be set by the time initialization runs. Only fields are listed, so
            // properties get no row, and row order follows GetFields, which .NET does not promise
            // to be declaration order.
            ConfigType.GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Where(h => !h.HasCustomAttribute<AutoViewAttribute>() || !h.GetCustomAttribute<AutoViewAttribute>().IsIngored)
                .ForEach(h =>
                {
                    // A separator goes before every row except the first, so three fields give
                    // row, separator, row, separator, row.
                    if(Children.Count > 0)
                        Children.Add(new Separator());
                    Children.Add(GetDockPanel(h).AlignToStretchCenter());
                });
        }

        private DockPanel GetDockPanel(FieldInfo property)
        {
            FrameworkElement title = GetTitle(property.Name).AlignLeftCenter();
            DockPanel.SetDock(title, Dock.Left);
            DockPanel dockPanel = new DockPanel();
            dockPanel.Children.Add(title);

            // Branch order matters: a double named like OppsFontSize hits the FontSize branch
            // before the generic numeric one. Anything matching no branch reaches the
            // NotSupportedException at the end.
            if(property.FieldType == typeof(bool))
            {
                ToggleButton checkBox = new ToggleButton() { Style = (Style)Application.Current.FindResource("SwitchStyle") }.AlignRightCenter().WithMargin(20, 0, 16, 0).WithDock(Dock.Right);
                checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding(property.Name) { Mode = BindingMode.TwoWay });
                
                dockPanel.Children.Add(checkBox);
                return dockPanel;
            }
            else if(property.Name.EndsWith("FontSize"))
            {
                if(property.FieldType != typeof(double))
                    throw new InvalidOperationException($"Type of {property.Name} should be double");

                System.Windows.Controls.ComboBox comboBox = new System.Windows.Controls.ComboBox().AlignRightCenter().WithMargin(20, 0, 0 ,0).WithDock(Dock.Right);
                comboBox.ItemsSource = new List<double>() { 7, 9, 10, 11, 12, 14, 16, 18, 24, 30, 36, 42 };
                comboBox.SetBinding(System.Windows.Controls.ComboBox.SelectedItemProperty, new Binding(property.Name) { Mode = BindingMode.TwoWay });
                dockPanel.Children.Add(comboBox);
                return dockPanel;
            }
            else if(property.FieldType == typeof(int) || property.FieldType == typeof(double))
            {
                // Type.GetType returns null when no such type exists, which the null-conditional
                // below turns into the plain text-box path. For a field MaxOppsToShowOpps it looks
                // for a property AvailableMaxOppsToShowOpps.
                Type viewModelType = Type.GetType($"ZenreVex.Config.{ConfigType.Name}ViewModel");

                PropertyInfo availablePropertyInfo = viewModelType?.GetProperties().FirstOrDefault(h => h.Name == "Available" + property.Name);
                if(availablePropertyInfo != null)
                {
                    System.Windows.Controls.ComboBox comboBox = new System.Windows.Controls.ComboBox().AlignRightCenter().WithMargin(20, 0, 0 ,0).WithDock(Dock.Right);
                    comboBox.SetBinding(System.Windows.Controls.ComboBox.ItemsSourceProperty, new Binding(availablePropertyInfo.Name) { Mode = BindingMode.OneWay });
                    comboBox.SetBinding(System.Windows.Controls.ComboBox.SelectedItemProperty, new Binding(property.Name) { Mode = BindingMode.TwoWay });
                    dockPanel.Children.Add(comboBox);
                }
                else
                {
                    TextBox textBox = new TextBox().AlignRightCenter().WithMargin(20, 0, 0 ,0).WithDock(Dock.Right);

                    if(property.FieldType == typeof(double))
                        DoubleTextBoxBehavior.SetEnable(textBox, true);
                    else if(property.FieldType == typeof(int))
                        IntTextBoxBehavior.SetEnable(textBox, true);

                    // PropertyChanged pushes each edit to the source as it is typed rather than on
                    // focus loss.
                    textBox.SetBinding(property.FieldType == typeof(double) ? DoubleTextBoxBehavior.ValueProperty : IntTextBoxBehavior.ValueProperty, new Binding(property.Name) { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                    textBox.MinWidth = 25;

                    // The suffix check ignores case, so both names ending in InBB and in inbb get
                    // a "bb" label after the box.
                    if(property.Name.ToLower().EndsWith("inbb"))
                        dockPanel.Children.Add(new StackPanel() { Orientation = Orientation.Horizontal }.WithChildren(textBox.AlignLeftCenter(), new TextBlock() { Text = "bb" }.AlignLeftCenter().WithMargin(8, 0, 0, 0)).WithDock(Dock.Right).AlignRightCenter());
                    else
                        dockPanel.Children.Add(textBox);
                }

                return dockPanel;
            }
            else if(property.FieldType == typeof(string) && property.Name.EndsWith("Brush"))
            {
                ColorPickerView colorPicker = new ColorPickerView().AlignRightCenter().WithMargin(20, 0, 0 ,0).WithDock(Dock.Right);
                // The picker gets the bound property itself as its DataContext, such as the
                // ColorPickerViewModel behind OppsForegroundBrush, not a string.
                colorPicker.SetBinding(DataContextProperty, property.Name);
                dockPanel.Children.Add(colorPicker);
                return dockPanel;
            }

            // Reached by any other type, or by a string not ending in Brush; the exception escapes
            // OnInitialized and no further rows are added.
            throw new NotSupportedException();
        }

        private FrameworkElement GetTitle(string propertyName)
        {
            // Titles come from static properties on Properties.Config named exactly like the
            // field; GetProperty's result is used without a null check, so every listed field
            // needs such an entry.
            Type type = typeof(Properties.Config);

            TextBlock textBlock = new TextBlock() { Text = (string)type.GetProperty(propertyName).GetValue(null), MaxWidth = 450, TextWrapping = TextWrapping.Wrap };

            // An optional entry named after the field plus "Description" adds a help icon whose
            // tooltip shows that text.
            PropertyInfo propertyHelpInfo = type.GetProperty(propertyName + "Description");
            if(propertyHelpInfo == null)
                return textBlock;
            
            return new StackPanel() {Orientation = Orientation.Horizontal}.WithChildren(textBlock, new HelpToolTip() { ToolTip = propertyHelpInfo.GetValue(null) }.WithMargin(4, 0, 0, 0).AlignLeftCenter());
        }
    }
}
