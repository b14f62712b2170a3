using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Common;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The hand chart window: previous/next buttons and the chart settings on top, the chart of
    /// the view model's hand below; the chart is rebuilt when the hand or the options change.
    /// </summary>
    public class HandPlotWindow : Window
    {
        private readonly ScrollViewer plotHost = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        private HandPlotWindowViewModel viewModel;

        public HandPlotWindow()
        {
            Title = "Hand";
            Height = 800;
            Background = "#232323".ToBrush();
            SetBinding(WidthProperty, new Binding(nameof(HandPlotWindowViewModel.Width)) { Mode = BindingMode.TwoWay });
            SetBinding(MinWidthProperty, new Binding(nameof(HandPlotWindowViewModel.MinWidth)));

            var toolbar = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(20, 10, 20, 0) };
            toolbar.Children.Add(CreateButton("<", nameof(HandPlotWindowViewModel.PreviousHandCommand)));
            toolbar.Children.Add(CreateButton(">", nameof(HandPlotWindowViewModel.NextHandCommand)));
            toolbar.Children.Add(CreateCheckBox(HandPlot.ShowStats, nameof(ConfigHandPlotViewModel.ShowStats)));
            toolbar.Children.Add(CreateCheckBox(HandPlot.ShowBetSizing, nameof(ConfigHandPlotViewModel.ShowBetSizings)));
            toolbar.Children.Add(CreateCheckBox(HandPlot.ShowActionInBb, nameof(ConfigHandPlotViewModel.AmountsInBigBlinds)));
            toolbar.Children.Add(CreateCheckBox(HandPlot.HideNicknames, nameof(ConfigHandPlotViewModel.HideNicknames)));

            var root = new DockPanel();
            DockPanel.SetDock(toolbar, Dock.Top);
            root.Children.Add(toolbar);
            root.Children.Add(plotHost);
            Content = root;

            DataContextChanged += OnDataContextChanged;
        }

        public HandPlotWindow SetOpenToFitWorkingArea()
        {
            this.ReduceHeightToFitWorkingArea();
            return this.SetToOpenNearMouseToFitMonitor(0, 0);
        }

        public HandPlotWindow AdjustPositionToFitMonitor()
        {
            this.SetAdjustPositionToFitMonitor(true);
            return this;
        }

        private static Button CreateButton(string text, string commandPath)
        {
            var button = new Button { Content = text, Width = 32, Margin = new Thickness(0, 0, 8, 0) };
            button.SetBinding(Button.CommandProperty, new Binding(commandPath));
            return button;
        }

        private static CheckBox CreateCheckBox(string text, string configPath)
        {
            var checkBox = new CheckBox { Content = text, Foreground = "white".ToBrush(), VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(12, 0, 0, 0) };
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding($"{nameof(HandPlotWindowViewModel.ConfigHandPlot)}.{configPath}") { Mode = BindingMode.TwoWay });
            return checkBox;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (viewModel != null)
                viewModel.PropertyChanged -= OnViewModelPropertyChanged;
            viewModel = DataContext as HandPlotWindowViewModel;
            if (viewModel != null)
                viewModel.PropertyChanged += OnViewModelPropertyChanged;
            ShowPlot();
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(HandPlotWindowViewModel.HandPlotInfo) || e.PropertyName == nameof(HandPlotWindowViewModel.Options))
                ShowPlot();
        }

        private void ShowPlot()
        {
            plotHost.Content = viewModel?.HandPlotInfo == null ? null : new HandPlotView(viewModel.HandPlotInfo, viewModel.Options);
        }
    }
}
