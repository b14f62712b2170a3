using System;
using System.Linq;
using System.Text;
using ActionFiltering;
using dalbeRel;
using HandHistoryExport;
using HandModels;
using JalriVo;
using JalriVo.HandHistoryConverter;
using JalriVo.LiveActions;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Integration;

namespace HandTitleParsers
{
    /// <summary>
    /// One hand as an integrated module reports it while it is played: the HandStart message opens
    /// it, each action and deal message is added, and every message gives the hand as it stands,
    /// on the table window the HandStart named.
    /// Integrated messages number seats from 0, live actions from 1; their actions carry no raise
    /// increment, which the post-processor works out.
    /// Every update goes through the live-hand processor, which builds the hand (and writes it once
    /// ended) with this session (the window and the players' kinds are the session's); the
    /// handler shows it on the HUD.
    /// </summary>
    public class LiveHandSession : ILiveActionHhBuilder, ILiveActionHhConverter
    {
        private readonly LiveHandActions _actions = new LiveHandActions();
        private readonly IRegHelper _reg;
        private readonly IntPtr _tableHwnd;
        private readonly LiveHandProcessor _processor;
        private HandRecord _hand;

        public LiveHandSession(IntegratedHandStartMsg startMsg, IRegHelper reg)
        {
            if (startMsg == null)
            {
                throw new ArgumentNullException(nameof(startMsg));
            }
            _reg = reg;
            _tableHwnd = new IntPtr(startMsg.TableHwnd);
            _actions.StartHandLive = new StartHandLive
            {
                RoomId = (int)startMsg.Room,
                GameNumber = startMsg.GameNumber,
                Date = startMsg.Date,
                IsTourney = startMsg.IsTourney,
                IsOmaha = startMsg.IsOmaha,
                IsOmahaFive = startMsg.IsOmahaFive,
                IsShortDeck = startMsg.IsShortDeck,
                IsShortDeckSbt = startMsg.IsStraightBeatsTrips,
                IsLimit = startMsg.IsLimit,
                IsZoom = startMsg.IsZoom,
                IsCap = startMsg.IsCap,
                IsPotLimit = startMsg.IsPotLimit,
                Currency = startMsg.Currency,
                TableName = startMsg.TableName,
                TableSize = startMsg.TableSize,
                BBAmount = startMsg.BBAmount,
                SBAmount = startMsg.SBAmount,
                Ante = startMsg.Ante,
                Straddle = startMsg.Straddle,
                Seats = startMsg.Seats.Select(seat => new PlayerSeatInfoLive
                {
                    SeatNmb = seat.SeatNmb + 1,
                    Nickname = seat.Nickname,
                    Stacksize = seat.Stacksize,
                    IsDealer = seat.IsDealer,
                    PocketCards = seat.PocketCards,
                    PostedSmallBlind = seat.PostedSmallBlind,
                    PostedBigBlind = seat.PostedBigBlind,
                    PostedSmallBlindOutOfQueue = seat.PostedSmallBlindOutOfQueue,
                    PostedBigBlindOutOfQueue = seat.PostedBigBlindOutOfQueue,
                    PostedStraddle = seat.PostedStraddle,
                    IsHero = seat.IsHero,
                }).ToList(),
            };
            _processor = new DefaultLiveHandProcessor(
                this,
                this,
                new LiveHandsFileSaver(ConfigRooms.Instance.GetLiveHandsSavingDirectory(startMsg.Room)),
                new LiveActionPostProcessor(),
                LogSessions.GetTableSession(_tableHwnd));
        }

        public LiveHandActions Actions => _actions;

        /// <summary>
        /// Adds the message to the hand and returns the hand so far; null when the actions so far
        /// do not make a valid hand (the message is kept).
        /// </summary>
        public HandRecord OnReceived(IIntegratedHandMsg msg)
        {
            switch (msg)
            {
                case IntegratedActionMsg action:
                    _actions.Actions.Add(new ActionLive
                    {
                        SeatNmb = action.SeatNmb + 1,
                        Type = action.Type,
                        IsAllin = action.IsAllin,
                        Amount = action.Amount,
                    });
                    break;
                case IntegratedDealMsg deal:
                    _actions.Actions.Add(new DealLive
                    {
                        Street = deal.H2nStreet,
                        Board = Board.Parse(deal.Board),
                    });
                    break;
            }

            try
            {
                // Without a window the processor leaves the HUD to the handler, which marks the
                // hand's source first.
                _processor.HandleLiveActions(_actions, IntPtr.Zero);
                _hand.TableHwnd = _tableHwnd;
                return _hand;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        public HandRecord Convert(LiveHandActions liveHandActions)
        {
            _hand = new LiveHandConverter().Convert(liveHandActions);
            if (_reg != null)
            {
                _hand.Process(_reg);
            }
            return _hand;
        }

        /// <summary>
        /// The hand as PokerStars text, with the module's own seats (the converter adds one to
        /// each) and the table's own name (no prefix). A copy of the actions is written, so the
        /// live seats stay as the builder and the HUD number them; the copy's raise increments are
        /// worked out again.
        /// </summary>
        StringBuilder ILiveActionHhConverter.Convert(LiveHandActions liveHandActions)
        {
            var actions = liveHandActions.Clone();
            actions.StartHandLive.Seats.ForEach(seat => seat.SeatNmb--);
            foreach (var action in actions.Actions.OfType<ActionLive>())
            {
                action.SeatNmb--;
            }
            foreach (var player in actions.Actions.OfType<SummaryLive>().SelectMany(summary => summary.SummaryPlayerInfos))
            {
                player.SeatNmb--;
            }
            return new PokerStarsLiveHhConverter(null).Convert(new LiveActionPostProcessor().Process(actions));
        }
    }
}
