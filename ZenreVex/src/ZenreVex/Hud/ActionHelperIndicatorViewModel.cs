/*
 * Keeps a per-room indicator of whether live table messages arrive for the hands the auto-importer
 * picks up. Each processed message sequence for the room sets IsActive and records its game number
 * in ReceivedGameNumbers. Each passed hand that auto-import later delivers for the room, while the
 * importer is started, consumes that number. A hand whose number was never recorded turns IsActive
 * off. Both handlers lock the same object, so the set and the flags change under one lock.
 */
using Common;
using Gurock.SmartInspect;
using ZenreVex.Config;
using ZenreVex.Hud;
using ZenreVex.Poker;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Import;
using ZenreVex.Common;
using HandModels;
using App.Hud.Display;

namespace ZenreVex.Hud
{
    public class ActionHelperIndicatorViewModel : ObservableObject
    {
        private bool _isActive;
        private bool _isHandsAutoImporting;
        private string _programAbbreviation;
        private string _programName;
        private Rooms _room;
        /// <summary>
        /// Game numbers announced by message sequences and not yet matched by an imported hand;
        /// each matched number is removed, so the set holds only pending hands.
        /// </summary>
        public HashSet<long> ReceivedGameNumbers = new HashSet<long>();
        private AutoImportWorker _autoImportWorker = Workflow.Get<AutoImportWorker>();
        private readonly object syncObj = new object();

        /// <summary>
        /// Room is the filter both handlers compare against, and the abbreviation and name are
        /// stored as given. Throws InvalidOperationException when Workflow yields no
        /// AutoImportWorker.
        /// </summary>
        public ActionHelperIndicatorViewModel(Rooms room, string programAbbreviation, string programName)
        {
            Room = room;
            ProgramAbbreviation = programAbbreviation;
            ProgramName = programName;
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAutoImported);
            Workflow.EventAggregator.GetEvent<DynamicMessagesSequenceProcessed>().Subscribe(OnDynamicMessagesSequenceProcessed);

            if (_autoImportWorker == null)
            {
                throw new InvalidOperationException("_autoImportWorker is null in ActionHelperIndicatorViewModel.cstr");
            }
        }

        /// <summary>
        /// Raises the IsActive change on every set, even when the value is unchanged, so bindings
        /// are notified each time a message sequence arrives.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                _isActive = value;
                RaisePropertyChanged("IsActive");
            }
        }

        public bool IsHandsAutoImporting
        {
            get
            {
                return _isHandsAutoImporting;
            }
            set
            {
                _isHandsAutoImporting = value;
                RaisePropertyChanged("IsHandsAutoImporting");
            }
        }

        public string ProgramAbbreviation
        {
            get
            {
                return _programAbbreviation;
            }
            set
            {
                _programAbbreviation = value;
            }
        }

        public string ProgramName
        {
            get
            {
                return _programName;
            }
            set
            {
                _programName = value;
            }
        }

        public Rooms Room
        {
            get
            {
                return _room;
            }
            set
            {
                _room = value;
            }
        }

        /// <summary>
        /// Only hands of this room that are marked passed are counted, and only while the importer
        /// is started (IsStarted is read through the type); any such hand also sets
        /// IsHandsAutoImporting. Example: a message sequence for game 42 followed by imported hand
        /// 42 removes 42 and leaves IsActive as it is. An imported hand 43 with no prior message
        /// turns IsActive off and logs it.
        /// </summary>
        public virtual void OnHandAutoImported(HandRecord hand)
        {
            lock (syncObj)
            {
                if (hand.Room == Room)
                {
                    if (hand.IsPassed)
                    {
                        if (AutoImportWorker.IsStarted)
                        {
                            IsHandsAutoImporting = true;

                            if (!ReceivedGameNumbers.Contains(hand.GameNumber))
                            {
                                if (IsActive)
                                {
                                    LogSessions.Main.LogMessage("Turn off isActive for Room = " + Room.ToString());
                                    IsActive = false;
                                }
                            }
                            else
                            {
                                ReceivedGameNumbers.Remove(hand.GameNumber);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null message, or one from another room, is ignored. Otherwise the indicator goes on at
        /// once, before that hand is imported, and the game number waits in the set for
        /// OnHandAutoImported to clear it.
        /// </summary>
        public virtual void OnDynamicMessagesSequenceProcessed(DynamicMessagesSequence msg)
        {
            lock (syncObj)
            {
                if (msg != null && msg.Room == Room)
                {
                    IsActive = true;
                    if (!ReceivedGameNumbers.Contains(msg.GameNumber))
                    {
                        ReceivedGameNumbers.Add(msg.GameNumber);
                    }
                }
            }
        }
    }
}
