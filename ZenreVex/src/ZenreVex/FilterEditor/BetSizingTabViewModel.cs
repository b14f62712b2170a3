/*
 * Backs the bet-sizing tab of a filter. It wraps the filter's bet-sizing options in a
 * BetSizingListViewModel, exposes whether that list is empty as IsDefault, and reports selection
 * through the Selected event. SetModel rebuilds the list and subscribes to its item changes.
 * GetModel writes the list back onto the filter's BetSizing.
 */
using System;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.FilterEditor;
using ZenreVex.Model;
using Common;
using ZenreVex.Config;

namespace ZenreVex.FilterEditor
{
    public class BetSizingTabViewModel : ViewModelBase<Filter>, IUndoRedoScope, ISelectable
    {
        /// <summary>
        /// Starts with an empty handler, so invoking it needs no null check.
        /// </summary>
        public event Action<BetSizingTabViewModel> Selected = x => { };

        private UndoRedoManager undoRedoManager;
        public UndoRedoManager UndoRedoManager 
        {
            get => undoRedoManager; 
            set => undoRedoManager = value; 
        }
        
        private ListViewModel<BetSizingOption, BetSizingOptionViewModel> betSizingOptions;
        private bool isDefault;
        private bool isSelected;

        /// <summary>
        /// SetModel is called only after UndoRedoManager is assigned, because the list it builds is
        /// given that manager.
        /// </summary>
        public BetSizingTabViewModel(Filter model, UndoRedoManager undoRedoManager, object parent = null) : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            SetModel(model);
        }

        public override void SetModel(Filter model)
        {
            BetSizingOptions = new BetSizingListViewModel(model.BetSizing.BetSizingOptions, UndoRedoManager);

            UpdateIsDefault();
            // The handler is attached to the new list's Items, so IsDefault follows every later
            // addition or removal.
            BetSizingOptions.Items.CollectionChanged += (s,a) => UpdateIsDefault();
        }

        public override Filter GetModel(Filter model)
        {
            var filterSizingModel = BetSizingOptions.GetModel();
            // Replaces the options collection on the filter's BetSizing instead of merging into
            // it.
            model.BetSizing.BetSizingOptions = filterSizingModel;

            return model;
        }

        public ListViewModel<BetSizingOption, BetSizingOptionViewModel> BetSizingOptions
        {
            get => betSizingOptions;
            set
            {
                betSizingOptions = value;
                RaisePropertyChanged("BetSizingOptions");
            }
        }

        public bool IsDefault 
        { 
            get => isDefault; 
            set
            {
                isDefault = value;
                RaisePropertyChanged("IsDefault");
            }
        }

        public bool IsSelected 
        { 
            get => isSelected; 
            set
            {
                var oldValue = isSelected;
                isSelected = value; 
                
                // Selected fires only on a change from unselected to selected. Reselecting or
                // deselecting raises only the property notification.
                if (oldValue != value && value)
                {
                    Selected(this);
                }

                RaisePropertyChanged("IsSelected");
            }
        }
        
        private void UpdateIsDefault()
        {
            // The tab counts as default exactly when it holds no options. The value is assigned
            // only when it changes, which avoids repeat notifications.
            var isDefault = BetSizingOptions.Items.Count == 0;

            if (IsDefault != isDefault)
            {
                IsDefault = isDefault;
            }
        }
    }
}
