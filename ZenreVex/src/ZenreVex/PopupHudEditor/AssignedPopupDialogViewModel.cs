/*
 * Backs a dialog that picks which popup, or which tab inside a popup, is assigned, and exposes the
 * choice as an id. On creation it lists only the stored popup profiles whose popup contains the
 * tab open in the active editor. It then keeps that list in step with repository events for saved,
 * cloned, deleted and modified profiles.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.PopupHudEditor
{
    public class AssignedPopupDialogViewModel : ObservableObject
    {
        public ObservableCollection<AssignablePopupViewModel> Popups
        {
            get { return _popups; }
            set
            {
                _popups = value;
                RaisePropertyChanged("Popups");
            }
        }

        public IHasId SelectedPopupObject
        {
            get { return _selectedPopupObject; }
            set
            {
                _selectedPopupObject = value;
                RaisePropertyChanged("SelectedPopupObject");
            }
        }

        /// <summary>
        /// Reads 0 when nothing is selected, so 0 stands for no assignment, which matches the
        /// constructor's default argument.
        /// </summary>
        public int AssigenPopupId
        {
            get { return SelectedPopupObject?.Id ?? 0 ; }
        }

        public RelayCommand<IHasId> SelectPopupObectCommand
        {
            get { return _selectPopupObectCommand; }
            set { _selectPopupObectCommand = value; }
        }

        private EntityRepository<PopupProfile> _popupProfiles;

        private ObservableCollection<AssignablePopupViewModel> _popups;
        private IHasId _selectedPopupObject;
        private RelayCommand<IHasId> _selectPopupObectCommand;

        public AssignedPopupDialogViewModel(int assignedPopupId = 0)
        {
            _popupProfiles = Workflow.Get<EntityRepository<PopupProfile>>();
            Popups = _popupProfiles.Entities.Where(h => h.Popup.StatPages.Any(h2 => h2.Id == Hud.Active.CurrentStatPage.Id)).Select(h => new AssignablePopupViewModel(h)).ToObservableCollection();
            
            // Saved and cloned profiles are appended as new wrappers. Deleted ones are removed by
            // matching the profile reference, and modified ones are replaced by a freshly built
            // wrapper.
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<PopupProfile>>().Subscribe(h => Popups.Add(new AssignablePopupViewModel(h)));
            Workflow.EventAggregator.GetEvent<MultiEntityCloned<PopupProfile>>().Subscribe(h => Popups.Add(new AssignablePopupViewModel(h.Clon)));
            Workflow.EventAggregator.GetEvent<MultiEntityDeleted<PopupProfile>>().Subscribe(h => { Popups.Remove(h2 => h2.PopupProfile == h); });
            Workflow.EventAggregator.GetEvent<MultiEntityModified<PopupProfile>>().Subscribe(h => { Popups.Replace(h2 => h2.PopupProfile == h, new AssignablePopupViewModel(h)); });
            // Popups are searched before their tabs, so if a popup and a tab share an id, the
            // popup is selected. An assignedPopupId of 0 matches nothing and leaves the selection
            // null.
            SelectPopupObectCommand = new RelayCommand<IHasId>(h => { SelectedPopupObject = h; });
            // The popup or tab already assigned starts selected.
            SelectedPopupObject = Popups.Cast<IHasId>().Concat(Popups.SelectMany(h => h.StatPages.OfType<IHasId>())).FirstOrDefault(h => assignedPopupId != 0 && h.Id == assignedPopupId);
        }
    }
}
