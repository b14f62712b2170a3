/*
 * Drives the HUD profile editor by restoring the last chosen HUD profile from config, letting the
 * user preview it in the replayer, and writing each new selection back to config. The
 * database-empty flag is read once in each constructor, so preview availability does not change
 * until a new instance is made. Preview puts the edited popup into a throwaway HudProfile that
 * reuses the edited profile's Id.
 */
using System;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.Replayer;
using HandModels;

namespace ZenreVex.PopupHudEditor
{
    public class HudEditorViewModel : EditorViewModel<HudProfile>
    {
        bool isDatabaseEmpty;

        /// <summary>
        /// An id of 0 means nothing was saved, so the base receives null instead of a lookup
        /// result.
        /// </summary>
        public HudEditorViewModel() : base(ConfigPopupHudEditor.Instance.LastSelectedHudProfileId != 0
            ? ConfigPopupHudEditor.Instance.LastSelectedHudProfileId.FindEntity<HudProfile>()
            : null)
        {
            isDatabaseEmpty = DatabaseService.IsDatabaseEmpty();

            AllowDisplayOptions = true;
            AllowNotesContainer = false;
            IsHud = true;
        }

        /// <summary>
        /// This constructor leaves AllowDisplayOptions, AllowNotesContainer and IsHud at whatever
        /// the base class sets.
        /// </summary>
        public HudEditorViewModel(HudProfile profile) : base(profile)
        {
            isDatabaseEmpty = DatabaseService.IsDatabaseEmpty();
        }

        public override bool PreviewCanExecute() => RootPopup != null && !isDatabaseEmpty;

        public override void PreviewExecute()
        {
            LogSessions.UserActions.LogMessage("User pressed PREVIEW in hud editor");

            HandRecord hand = null;

            // Stored hand history text takes priority. If HandRecord.Create yields null, the
            // database fallback below still runs.
            if (!string.IsNullOrWhiteSpace(ConfigPopupHudEditor.Instance.PreviewedHandHistory))
            {
                hand = HandRecord.Create(ConfigPopupHudEditor.Instance.PreviewedHandHistory);
            }

            // Prefers the first hand where IsHero is set and otherwise takes the first hand at
            // all. Each attempt queries ids greater than 0 again.
            if (hand == null)
                hand = DatabaseService.GetHandsWithIdGreaterThan(0).CatchExceptions()
                           .FirstOrDefault(x => x.IsHero)
                       ?? DatabaseService.GetHandsWithIdGreaterThan(0).CatchExceptions().FirstOrDefault();

            if (hand != null)
            {
                try
                {
                    // The preview popup is built from CloneByProto of the current model instead of
                    // from RootPopup's model itself.
                    Popup rootPopup = RootPopup.GetModel(RootPopup.Model.CloneByProto());

                    // Once the event has been tracked, the filter scan is skipped entirely.
                    if (!Telemetry.TrackedOneTimeEvents.Contains(TeleEvents.CustomFilterShownInEditorPreview))
                    {
                        var anyCustomFilter = rootPopup.GetAllFilterContainers().Select(x => x.FilterId.GetFilter()).NotNull().Any(x => !x.IsBase);
                        if (anyCustomFilter) Telemetry.TrackEventOnce(TeleEvents.CustomFilterShownInEditorPreview);
                    }

                    // Unsaved editor changes appear in the replayer because the popup comes from
                    // the editor, not from the stored profile.
                    var replayerProps = ReplayerViewProps.Create(new HandViewProps
                    {
                        Hand = hand,
                    }).HudProfile(new HudProfile(
                        ) {Popup = rootPopup,
                            Id = Profile.Id,
                        })
                        .EditorsPreview(true)
                        .Build();

                    ReplayerService.ShowReplayer(replayerProps);
                }
                catch (Exception e)
                {
                    // Preview failures are logged and swallowed, so the editor stays open.
                    LogSessions.Editor.LogExceptionUnique("in HudEditor.PreviewExecute", e);
                }
            }
        }

        protected override void OnSelectedProfileChanged(HudProfile obj)
        {
            // A null selection is ignored completely, including the base handling.
            if (obj == null)
                return;

            base.OnSelectedProfileChanged(obj);

            // Config is saved only when the id actually changes.
            if (ConfigPopupHudEditor.Instance.LastSelectedHudProfileId != obj.Id)
            {
                ConfigPopupHudEditor.Instance.LastSelectedHudProfileId = obj.Id;
                ConfigPopupHudEditor.Instance.Save();
            }
        }
    }
}
