/*
 * Processes live actions for a hand: runs the post-processor, builds a HandRecord and updates the
 * HUD for the table window. For a finished hand it also verifies the record, converts it to text,
 * saves it and auto-imports it. HudManager and LiveHandAutoImporter are fetched from Workflow when
 * the object is built, so they must already be registered.
 */
using System;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Hud;
using ZenreVex.ParseAndProcess.Helpers;
using JalriVo.HandHistoryConverter;
using JalriVo.LiveActions;
using HandModels;

namespace ActionFiltering
{
    public class LiveHandProcessor
    {
        private readonly ILiveActionHhBuilder _actionHhBuilder;
        private readonly ILiveActionHhConverter _actionHhConverter;
        private readonly ILiveHandsSaver _liveHandsSaver;
        private readonly ILiveActionPostProcessor _liveActionPostProcessor;
        private readonly SessionAdvanced _session;
        private readonly LiveHandAutoImporter _liveHandAutoImporter = Workflow.Get<LiveHandAutoImporter>();
        private readonly HudManager _hudManager = Workflow.Get<HudManager>();

        public LiveHandProcessor(
            ILiveActionHhBuilder handHandsBuilder,
            ILiveActionHhConverter actionHhConverter,
            ILiveHandsSaver liveHandsSaver,
            ILiveActionPostProcessor liveActionPostProcessor,
            SessionAdvanced session)
        {
            _actionHhBuilder = handHandsBuilder;
            _actionHhConverter = actionHhConverter;
            _liveHandsSaver = liveHandsSaver;
            _liveActionPostProcessor = liveActionPostProcessor;
            _session = session;
        }

        public void HandleLiveActions(LiveHandActions liveHandActions, IntPtr windowHandle)
        {
            // With no post-processor the ?. yields null and the exception below is thrown, so a
            // post-processor is required.
            liveHandActions = _liveActionPostProcessor?.Process(liveHandActions);
            if (liveHandActions == null)
            {
                throw new InvalidOperationException("Post processed liva actions can't be null");
            }

            _session.LogString("ConvertedActions", liveHandActions.ToJson());

            HandRecord handHistory = _actionHhBuilder.Convert(liveHandActions);

            // A null record from the builder ends processing with no HUD update or save.
            if (handHistory != null)
            {
                handHistory.TableHwnd = windowHandle;
                // The HUD is only updated for a known window; its errors are logged so a completed
                // hand is still processed.
                if (windowHandle != IntPtr.Zero)
                {
                    try
                    {
                        _hudManager.OnLiveHandReceived(handHistory, false);
                    }
                    catch (Exception e)
                    {
                        _session?.LogException("Failed to show HUD on live action", e);
                    }
                }

                if (liveHandActions.IsEnded)
                {
                    ProcessCompletedHand(liveHandActions, handHistory);
                }
            }
        }

        public virtual void ProcessCompletedHand(LiveHandActions liveHandActions, HandRecord handHistory)
        {
            // On InvalidHandDataException the converted text is logged to the PokerMaster session
            // and the exception is rethrown, so nothing is saved or imported.
            try
            {
                VerifyHandHelper.VerifyFinalState(handHistory);
            }
            catch (InvalidHandDataException)
            {
                LogSessions.PokerMaster.LogString(
                    $"HandHistory #{handHistory?.GameNumber}",
                    _actionHhConverter?.Convert(liveHandActions)?.ToString());
                throw;
            }

            // The hand is converted again here; with no converter, or a null result, the hand is
            // neither saved nor imported.
            string handHistoryText = _actionHhConverter?.Convert(liveHandActions)?.ToString();

            if (handHistoryText != null)
            {
                _session?.LogString($"HH #{liveHandActions.GameNumber}", handHistoryText);
                _liveHandsSaver?.SaveLiveHh(
                    handHistoryText, 
                    handHistory.DatePlayed, 
                    handHistory.TableName, 
                    handHistory.Room.ToString(),
                    null);
                // ImportLiveHand throws when the import count is 0; that exception reaches the
                // caller after the hand has already been saved.
                _liveHandAutoImporter?.ImportLiveHand(handHistoryText, handHistory);
            }
        }
    }
}
