/*
 * Switches an action-helper indicator on when a dynamic message sequence arrives for its room, and
 * off when an auto-imported hand arrives for a table that had no such sequence. Table handles seen
 * in message sequences are kept in a set. When a later passed, auto-imported hand has one of those
 * handles, the handle is removed instead of the indicator being deactivated, so one sequence
 * excuses one hand. Both handlers take the same lock, so set updates and IsActive changes do not
 * interleave.
 */
using ZenreVex.Common;
using System;
using System.Collections.Generic;
using HandModels;
using App.Hud.Display;
using Common;
using ZenreVex.Import;
using ZenreVex.Poker;
using Gurock.SmartInspect;

namespace ZenreVex.Hud
{
    public class ActionHelperIndicatorByTableHwnd : ActionHelperIndicatorViewModel
    {
        IConverter2 workflow = global::Common.Workflow.Get<IConverter2>();
        private HashSet<IntPtr> handsProcessedWhenHasNotBeenStarted = new HashSet<IntPtr>();
        private object lockObject = new object();

        public ActionHelperIndicatorByTableHwnd(Rooms room, string sideSoftwareAbbreviation, string sideSoftwareName) : base(room, sideSoftwareAbbreviation, sideSoftwareName)
        {
        }

        public override void OnHandAutoImported(HandRecord hand)
        {
            lock (lockObject)
            {
                if (hand.Room == Room && hand.IsPassed && AutoImportWorker.IsStarted)
                {
                    IsHandsAutoImporting = true;

                    // A hand without a handle gets one from the converter. If the converter also
                    // returns zero, the hand leaves IsActive unchanged.
                    if (hand.TableHwnd == IntPtr.Zero)
                        hand.TableHwnd = workflow.Convert(hand);

                    if (hand.TableHwnd != IntPtr.Zero)
                    {
                        if (!handsProcessedWhenHasNotBeenStarted.Contains(hand.TableHwnd))
                        {
                            if (IsActive)
                            {
                                Common.LogSessions.Main.LogMessage($"Turn off isActive for Room = {Room.ToString()}");
                                IsActive = false;
                            }
                        }
                        else
                            handsProcessedWhenHasNotBeenStarted.Remove(hand.TableHwnd);
                    }
                }
            }
        }

        public override void OnDynamicMessagesSequenceProcessed(DynamicMessagesSequence msg)
        {
            lock (lockObject)
            {
                if (msg != null && msg.Room == Room)
                {
                    IsActive = true;

                    // Zero handles are not stored, because OnHandAutoImported skips hands whose
                    // handle stays zero.
                    if (!handsProcessedWhenHasNotBeenStarted.Contains(msg.TableHwnd) && msg.TableHwnd != IntPtr.Zero)
                        handsProcessedWhenHasNotBeenStarted.Add(msg.TableHwnd);
                }
            }
        }
    }
}
