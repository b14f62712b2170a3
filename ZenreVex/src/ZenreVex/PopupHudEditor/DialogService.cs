/*
 * Shows a view model in a modal, topmost dialog window and returns the view model's result only if
 * the dialog ended successfully. The view model raises DialogSuccess or DialogCanceled. Handlers
 * store true or false in the attached DialogResult property on the window and then close it. After
 * ShowDialog returns, that stored value decides between the view model's DialogResult and
 * default(T).
 */
using System;

using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;


namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Класс для показа диалоговых окон
    /// </summary>
    public class DialogService
    {
        /// <summary>
        /// Attached property holding the outcome for each window. It stays null unless one of the
        /// view model events sets it, so closing the window any other way leaves it null.
        /// </summary>
        public static readonly DependencyProperty DialogResultProperty =
            DependencyProperty.RegisterAttached("DialogResult", typeof(bool?), typeof(DialogService), new PropertyMetadata(null));
        public static bool? GetDialogResult(DependencyObject obj)
        {
            return (bool?)obj.GetValue(DialogResultProperty);
        }
        public static void SetDialogResult(DependencyObject obj, bool? value)
        {
            obj.SetValue(DialogResultProperty, value);
        }

        /// <summary>
        /// Показывает диалоговое окно с контролами Отмена и Ok
        /// </summary>
        public T ShowOkCancelDialog<T>(ViewModelBase<T> vm, FrameworkElement view = null, Action<Window> applyWndStyle = null) where T : class
        {
            var viewModel = new OkCancelDialogViewModel<T>(vm);

            // With no view given, the inner view model is set as the Content of a plain
            // ContentControl, which then hosts it inside the Ok/Cancel frame.
            var viewOnDialog = view ?? new ContentControl() { Content = vm };

            return ShowDialog(viewModel, new OkCancelDialogView(viewOnDialog), applyWndStyle);
        }

        /// <summary>
        /// Показывает диалоговое окно
        /// </summary>
        public T ShowDialog<T>(IDialogViewModel<T> viewModel, FrameworkElement view, Action<Window> applyWndStyle = null) where T : class
        {
            if (view == null && viewModel is OkCancelDialogViewModel<T>)
                view = new OkCancelDialogView(new ContentControl { Content = viewModel });

            // A DataContext already set on the view is kept. Only a view with no DataContext is
            // bound to the dialog view model.
            if (view.DataContext == null)
                view.DataContext = viewModel;

            Window window = new Window()
            {
                Content = view,
                Style = (Style)Application.Current.FindResource("WindowDialogStyle"),
                ShowInTaskbar = false,
                Topmost = true
            }.SetOpenInCenterMouse<Window>().ToMoveWindowByLeftMouse<Window>();

            if (applyWndStyle != null)
                applyWndStyle(window);

            viewModel.DialogCanceled += () =>
            {
                DialogService.SetDialogResult(window, false);
                window.Close();
            };

            viewModel.DialogSuccess += () =>
            {
                DialogService.SetDialogResult(window, true);
                window.Close();
            };

            window.ShowDialog();

            var result = DialogService.GetDialogResult(window);

            // A null result (window closed without either event) and a false result both return
            // default(T), which is null under the class constraint.
            if (result.HasValue && result.Value)
                return viewModel.DialogResult;

            return default(T);
        }
    }
}
