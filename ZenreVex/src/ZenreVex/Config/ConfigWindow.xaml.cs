/*
 * Hosts the configuration view model and shrinks the window on monitors smaller than 1300×1000.
 */
using MaterialBrataRo;
using System;
using System.Windows;

namespace ZenreVex.Config
{
    /// <summary>
    /// Interaction logic for ConfigWindow.xaml
    /// </summary>
    public partial class ConfigWindow : MaterialWindow
    {
        public ConfigWindow()
            : this(null)
        {
        }

        public ConfigWindow(ConfigViewModel vm)
        {
            // A null view model is replaced by a new ConfigViewModel.
            DataContext = vm ?? new ConfigViewModel();

            InitializeComponent();

            var monitorRect = global::Common.WorkingAreaProvider.GetMonitorAreaUnderMouse();
            // The check uses the monitor under the mouse. A 1280×1024 monitor fails the width
            // test, so the window becomes min(1280,1000)=1000 wide and min(1024,700)=700 high.
            if (monitorRect.Width < 1300 || monitorRect.Height < 1000)
            {
                Width = Math.Min(monitorRect.Width, 1000);
                Height = Math.Min(monitorRect.Height, 700);
            }
        }
    }
}
