/*
 * Opens a MultiEntityEditorWindow for an entity of type T, bound to a MultiEntityEditorViewModel
 * that builds its per-entity view models through the constructor delegate given to the service.
 * ShowEditor opens a window that does not block. ShowEditorDialog blocks until the window closes,
 * then returns the view model's DialogResult.
 */
using System;
using System.Windows;
using Common;
using ZenreVex;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public class MultiEntityEditorService<T, TViewModel> : IMultiEntityEditorService<T> where TViewModel : ViewModelBase<T> where T : MultiEntity
    {
        private readonly Func<T, TViewModel> viewModelConstructor;

        public MultiEntityEditorService(Func<T, TViewModel> viewModelConstructor)
        {
            this.viewModelConstructor = viewModelConstructor;
        }
   
        public void ShowEditor(int entityId)
        {
            // Looks the entity up by id, then hands it to the entity overload.
            ShowEditor(entityId.FindEntity<T>());
        }

        public void ShowEditor(T entity)
        {
            var vm = new MultiEntityEditorViewModel<T, TViewModel>(entity, viewModelConstructor);
            var wnd = new MultiEntityEditorWindow<T>
            {
                Style = (Style)Application.Current.FindResource("MultiEntityEditorWindowStyle"),
                DataContext = vm,
            };

            // Placed near the mouse before it is shown, so the window opens within the monitor's
            // bounds.
            WindowPositionHelper.SetOpenNearMouseToFitMonitor(wnd);

            wnd.Loaded += (o, args) => wnd.Activate(); // on loaded to prevent "ghost frame" effect
            wnd.Show();

        }




        public T ShowEditorDialog(T entityToEdit)
        {
            // Unlike ShowEditor, the dialog is Topmost and closes itself when the view model
            // raises DialogSuccess.
            var vm = new MultiEntityEditorViewModel<T, TViewModel>(entityToEdit, viewModelConstructor);
            var wnd = new MultiEntityEditorWindow<T>
            {
                Style = (Style)Application.Current.FindResource("MultiEntityEditorWindowStyle"),
                DataContext = vm,
                Topmost = true
            };
            WindowPositionHelper.SetOpenNearMouseToFitMonitor(wnd);

            vm.DialogSuccess += wnd.Close; // since here dialogResult is set to true closing still won't be not asked

            wnd.ShowDialog();

            // Read only after ShowDialog returns, that is, once the window has closed.
            return vm.DialogResult;
        }
    }
}
