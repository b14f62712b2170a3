/*
 * Keeps the showdowns-only choice for a last-hands dialog in step with the saved config, and holds
 * the hand list view to show. Each real change of ShowdownsOnly is written to the config and saved
 * by the PropertyChanged handler.
 */
using System.ComponentModel;
using Common;
using ZenreVex.Config;
using ZenreVex.DataView.HandList;

namespace ZenreVex.DataView
{
    public class LastHandsDialogViewModel : ObservableObject
    {
        public LastHandsDialogViewModel()
        {
            // Assigned before the handler is subscribed, so reading the saved value does not save
            // it again.
            ShowdownsOnly = ConfigNotesIcon.Instance.ToShowOnlyWithShowdown;

            PropertyChanged += OnPropertyChanged;
        }

        private bool showdownsOnly;

        public bool ShowdownsOnly
        {
            get => showdownsOnly;
            set
            {
                // Only a real change raises PropertyChanged, so assigning the same value again
                // causes no config save.
                bool selectionWasChanged = value != showdownsOnly;

                showdownsOnly = value;

                if (selectionWasChanged)
                {
                    RaisePropertyChanged();
                }
            }
        }

        private HandListView handListView;

        public HandListView HandListView
        {
            get => handListView;
            set
            {
                handListView = value;
                RaisePropertyChanged();
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ShowdownsOnly))
            {
                ConfigNotesIcon.Instance.ToShowOnlyWithShowdown = ShowdownsOnly;
                ConfigNotesIcon.Instance.Save();
            }
        }
    }
}
