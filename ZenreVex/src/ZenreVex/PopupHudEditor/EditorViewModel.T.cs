using System;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.PopupHudEditor
{
    public class EditorViewModel<T> : EditorViewModel where T : MultiEntity, IHasPopup, new()
    {
        public EditorViewModel(T profile)
        {
            _profileSelectionDialog = new MultiEntitySelectionDialogViewModel<T>();
            // With no profile given, the first stored profile is used; it can still be null when
            // the repository is empty.
            ProfileSelectionDialog.SelectedItem = profile ?? Workflow.Get<EntityRepository<T>>().Entities.FirstOrDefault();
            ProfileSelectionDialog.SelectedItemChanged += OnSelectedProfileChanged;
                
            // Set after the handler is attached, so the initial profile goes through the same
            // setter as later selections.
            Profile = ProfileSelectionDialog.SelectedItem;
            SaveProfileCommand = new RelayCommand(SaveProfile, CanSaveProfile);
        }

        public ICommand SaveProfileCommand
        {
            get { return _saveProfileCommand; }
            set { _saveProfileCommand = value; }
        }

        public bool IsHud
        {
            get { return _isHud; }
            set { _isHud = value; }
        }

        public T Profile
        {
            get { return _profile; }
            set
            {
                _profile = value;
                if (value != null)
                {
                    IsHiddenInEditor = value.IsHiddenInEditor;
                    // A popup always gets at least one tab, so the root popup view model never
                    // starts with no pages.
                    if (value.Popup.StatPages.Count == 0)
                    {
                        value.Popup.StatPages.Add(new StatPage { Name = "New tab" });
                    }
                    RootPopup = new PopupViewModel(value.Popup, this) { IsRootPopup = true };
                }
                else
                {
                    RootPopup = null;
                    IsHiddenInEditor = false;
                }
                RaisePropertyChanged("Profile");
            }
        }

        private ICommand _saveProfileCommand;
        private bool _isHud;
        private T _profile;
        private MultiEntitySelectionDialogViewModel<T> _profileSelectionDialog;

        public MultiEntitySelectionDialogViewModel<T> ProfileSelectionDialog
        {
            get { return _profileSelectionDialog; }
            set
            {
                _profileSelectionDialog = value;
                RaisePropertyChanged("ProfileSelectionDialog");
            }
        }

        public bool IsHiddenInEditor
        {
            get { return _isHiddenInEditor; }
            set
            {
                _isHiddenInEditor = value;
                RaisePropertyChanged("IsHiddenInEditor");
            }
        }

        private bool _isHiddenInEditor;

        protected virtual void OnSelectedProfileChanged(T obj)
        {
            Profile = obj;
        }

        private void SaveProfile()
        {
            // Editing a base profile marks the name once; the suffix check keeps repeated saves
            // from stacking " (edited)".
            if (Profile.IsBase && !ProfileSelectionDialog.SelectedItem.Name.EndsWith("(edited)"))
            {
                ProfileSelectionDialog.SelectedItem.Name = ProfileSelectionDialog.SelectedItem.Name + " (edited)";
            }
            // The view model tree is turned back into the model before saving, replacing the
            // profile's popup.
            Profile.Popup = RootPopup.GetModel();

            Profile.SaveEntity();
            Workflow.EventAggregator.GetEvent<MultiEntityModified<T>>().Publish(Profile);
        }

        /// <summary>
        /// Guards SaveProfile, which dereferences Profile and RootPopup without checks.
        /// </summary>
        private bool CanSaveProfile()
        {
            return Profile != null;
        }
    }
}
