/*
 * Hosts the label editor. OK saves through the ConfigHandLabelsViewModel in DataContext and then
 * closes; closing the window any other way skips that save.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using MaterialBrataRo;

namespace ZenreVex.MarkedHands
{
    /// <summary>
    /// Interaction logic for ConfigHandLabelsWindow.xaml
    /// </summary>
    public partial class ConfigHandLabelsWindow : MaterialWindow
    {
        public ConfigHandLabelsWindow()
        {
            InitializeComponent();
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.DataContext.Cast<ConfigHandLabelsViewModel>().SaveIfChanged();
            Close();
        }        
    }
}
