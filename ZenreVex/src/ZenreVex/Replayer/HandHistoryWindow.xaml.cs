/*
 * WPF window whose constructor only loads the content defined in its XAML markup.
 */
using System.Windows;
using ZenreVex.Replayer;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// Логика взаимодействия для HandHistoryWindow.xaml
    /// </summary>
    public partial class HandHistoryWindow : Window
    {
        public HandHistoryWindow()
        {
            // Loads the XAML, so named elements are null until this call returns.
            InitializeComponent();

           
        }


    }
}
