/*
 * Shows a centered, spinning progress ring until an IRequireLoad source finishes loading on a
 * background task, then swaps in the Content element with a fade-in. The first time the control
 * loads, it subscribes to ReloadRequested and starts Load. A continuation then hands control back
 * to the dispatcher, either rethrowing a load fault there or showing the content. A reload puts
 * the ring back, runs Reload in the background and fades the content in again. Content and
 * IRequireLoad must be set before the control loads.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Common;
using MaterialBrataRo;
using MaterialBrataRo.Controls;
using DispatcherPriority = System.Windows.Threading.DispatcherPriority;
using DispatcherOperation = System.Windows.Threading.DispatcherOperation;

namespace ZenreVex.Common
{
    public class LoadingControl : Border
    {
        private MaterialProgressRing progressRing;
        private bool isDelayedLoadingPerformed;
        private FrameworkElement content;
        private IRequireLoad requireLoad;

        public MaterialProgressRing ProgressRing
        {
            get { return progressRing; }
            set { progressRing = value; }
        }
        public bool IsDelayedLoadingPerformed
        {
            get { return isDelayedLoadingPerformed; }
            set { isDelayedLoadingPerformed = value; }
        }
        public FrameworkElement Content
        {
            get { return content; }
            set { content = value; }
        }
        public IRequireLoad IRequireLoad
        {
            get { return requireLoad; }
            set { requireLoad = value; }
        }


        public LoadingControl()
        {
            base.Child = new MaterialProgressRing
            {
                IsIndeterminate = true
            }.AlignToCenter();
            ProgressRing = (MaterialProgressRing)base.Child;

            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control is re-added to the visual tree, so this flag
            // limits the subscription and the initial load to a single run.
            if (!IsDelayedLoadingPerformed)
            {
                IRequireLoad.ReloadRequested += Reload_async;
                IsDelayedLoadingPerformed = true;
                Task.Factory.StartNew(Load).ContinueWith(
                    OnLoadCompleted); //When loading finishes, show the content in UI thread
            }
        }

        private async void Reload_async()
        {
            Child = ProgressRing;

            await Task.Factory.StartNew(IRequireLoad.Reload); //Launch reload in a separate thread

            Child = Content.AnimateOpacity(200, 0, 1, null, FillBehavior.HoldEnd); // true UI
        }

        private void Load() => IRequireLoad.Load();

        private DispatcherOperation OnLoadCompleted(Task task)
        {
            if (task.IsFaulted)
                return Dispatcher.BeginInvoke(new Action(() => task.GetAwaiter().GetResult()), DispatcherPriority.Normal);
            return InvokeShowContent();
        }

        private DispatcherOperation InvokeShowContent() =>
            DispatcherHelper.Invoke(ShowContent, DispatcherPriority.Normal);

        private void ShowContent()
        {
            base.Child = this.Content.AnimateOpacity(200, 0.0, 1.0, null, FillBehavior.HoldEnd);
        }
    }
}
