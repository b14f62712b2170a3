/*
 * Wraps a popup profile and its tabs for a picker in which either the popup itself or one of its
 * tabs can be chosen. The popup wrapper builds a StatPages list with one
 * AssignableStatPageViewModel per tab of the profile's popup, and puts the popup wrapper itself at
 * the front, so one list shows the popup followed by its tabs. Both wrappers take Id from the
 * wrapped model, so callers can treat popups and tabs alike through IHasId.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class AssignablePopupViewModel : ObservableObject, IHasId
    {
        public PopupProfile PopupProfile
        {
            get { return _popupProfile; }
            set { _popupProfile = value; }
        }
        private PopupProfile _popupProfile;

        public AssignablePopupViewModel(PopupProfile popupProfile)
        {
            PopupProfile = popupProfile;
            // Each tab wrapper also gets the owning profile so that its ToString can prefix the
            // popup name. Cast<object> lets the collection hold the popup wrapper inserted next.
            StatPages = PopupProfile.Popup.StatPages.Select(h => new AssignableStatPageViewModel(h, popupProfile)).Cast<object>().ToObservableCollection();
            StatPages.Insert(0, this);
            Name = PopupProfile?.Name;
        }

        private string _name;
        private ObservableCollection<object> _statPages;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public ObservableCollection<object> StatPages
        {
            get { return _statPages; }
            set
            {
                _statPages = value;
                RaisePropertyChanged("StatPages");
            }
        }

        public int Id
        {
            get { return PopupProfile.Id; }
        }

        public override string ToString()
        {
            return PopupProfile.Name;
        }
    }
    
    public class AssignableStatPageViewModel : ObservableObject, IHasId
    {
        private StatPage _statPage;

        public StatPage StatPage
        {
            get { return _statPage; }
            set { _statPage = value; }
        }

        public PopupProfile ParentPopup
        {
            get { return _parentPopup; }
            set { _parentPopup = value; }
        }
        
        public AssignableStatPageViewModel(StatPage statPage, PopupProfile parentPopup)
        {
            StatPage = statPage;
            ParentPopup = parentPopup;
            Name = statPage.Title;
        }

        private string _name;
        private PopupProfile _parentPopup;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public int Id
        {
            get { return StatPage.Id; }
        }

        public override string ToString()
        {
            // Shows the tab as popup name, arrow, tab title: a popup named Main with a tab Stats
            // gives "Main → Stats".
            return ParentPopup.Name + " → " + StatPage.Title;
        }
    }
}
