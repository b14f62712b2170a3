/*
 * Drives the popup profile editor, restoring the last chosen popup profile from config and storing
 * each new selection there. Preview needs at least one player in the repository and shows the
 * edited popup for the most active player as a temporary PopupProfile that reuses the edited
 * profile's Id.
 */
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.PopupHudEditor
{
    public class PopupEditorViewModel : EditorViewModel<PopupProfile>
    {
        /// <summary>
        /// A saved id of 0 passes null to the base, meaning no initial selection.
        /// </summary>
        public PopupEditorViewModel() : base(ConfigPopupHudEditor.Instance.LastSelectedPopupProfileId != 0
            ? ConfigPopupHudEditor.Instance.LastSelectedPopupProfileId.FindEntity<PopupProfile>()
            : null)
        {
            AllowDisplayOptions = false;
            AllowNotesContainer = true;
        }

        /// <summary>
        /// This constructor leaves AllowDisplayOptions and AllowNotesContainer at the base
        /// defaults.
        /// </summary>
        public PopupEditorViewModel(PopupProfile popupProfile) : base(popupProfile)
        {
        }

        public override void PreviewExecute()
        {
            // If no player is found, preview does nothing, even though PreviewCanExecute may have
            // allowed it.
            var player = PlayersRepository.GetMostActivePlayer();

            if (player != null)
            {

                var popup = RootPopup.GetModel(RootPopup.Model.CloneByProto());
                if (!Telemetry.TrackedOneTimeEvents.Contains(TeleEvents.CustomFilterShownInEditorPreview))
                {
                    var anyCustomFilter = popup.GetAllFilterContainers().Select(x => x.FilterId.GetFilter()).NotNull().Any(x => !x.IsBase);
                    if (anyCustomFilter) Telemetry.TrackEventOnce(TeleEvents.CustomFilterShownInEditorPreview);
                }
                
                var popupProps = new ViewState()
                {
                    ShowTabs = true,
                    PopupProfile = new PopupProfile() {Popup = popup, Id = Profile.Id}
                };

                // Passes the player's nickname and room, the tabbed view state, and true as the
                // last argument.
                StatisticsPopupService.ShowMainPopup(player.Player.Nickname, player.Player.Room, null, popupProps, null, null, true);
            }
        }

        public override bool PreviewCanExecute() => RootPopup != null && PlayersRepository.PlayersCount > 0;

        /// <summary>
        /// Unlike the HUD editor, the base handler also runs for null, and only the config update
        /// is guarded.
        /// </summary>
        protected override void OnSelectedProfileChanged(PopupProfile obj)
        {
            base.OnSelectedProfileChanged(obj);
            if (obj != null && ConfigPopupHudEditor.Instance.LastSelectedPopupProfileId != obj.Id)
            {
                ConfigPopupHudEditor.Instance.LastSelectedPopupProfileId = obj.Id;
                ConfigPopupHudEditor.Instance.Save();
            }
        }
    }
}
