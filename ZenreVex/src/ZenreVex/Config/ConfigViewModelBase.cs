/*
 * Tracks unsaved edits to a settings model. A clone taken at construction is the baseline, and
 * each SingletonChanged event for the type replaces it. Saving diffs the current model against
 * this baseline, and reset leaves the baseline untouched, so a reset counts as a change.
 */
using KellermanSoftware.CompareNetObjects;
using System;
using System.Windows.Input;
using Common;
using Common.CompositeEvents;
using ZenreVex.Common;
using ZenreVex.Properties;
using System.Windows;

namespace ZenreVex.Config
{
    public abstract class ConfigViewModelBase<T> : ViewModelBase<T> where T : SingleFileObject<T>, ICloneable<T>, new()
    {
        protected T InitialModel;

        protected ConfigViewModelBase(T model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
            InitialModel = model.Clone();
            Workflow.EventAggregator.GetEvent<SingletonChanged<T>>().Subscribe(OnSingletonChanged);
        }

        public virtual bool SaveIfChanged()
        {
            T settings = GetModel();
            // Writes only when the comparison finds a difference, and returns true only when it
            // saved.
            ComparisonResult result = CompareHelper.Compare(InitialModel, settings, null, null, false);
            if (!result.AreEqual)
            {
                settings.Save();
                return true;
            }

            return false;
        }

        public ComparisonResult CompareIfChanged()
        {
            T settings = GetModel();
            ComparisonResult result = CompareHelper.Compare(InitialModel, settings, null, null, false);
            return result;
        }

        public ICommand ResetToDefaultCommand => new RelayCommand(ResetToDefaultExecute);

        public void ResetToDefaultExecute()
        {
            // Only an explicit Yes resets; No and Cancel leave the model as it is.
            if (Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Properties.Common.AreYouSure, false) == MessageBoxResult.Yes)
            {
                ResetToDefault();
            }
        }

        public void ResetToDefault()
        {
            // The default comes from the baseline instance when its type supplies one, otherwise
            // from a freshly constructed T.
            if (InitialModel is IHasDefault<T> hasDefault)
            {
                SetModel(hasDefault.Default());
            }
            else
            {
                SetModel(new T());
            }
        }

        private void OnSingletonChanged(T model)
        {
            // Resyncs the baseline when the shared instance is replaced, so later comparisons are
            // made against the new model.
            InitialModel = model.Clone();
        }
    }
}
