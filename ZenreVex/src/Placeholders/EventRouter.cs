/*
 * Routes raw frame dumps and OCR table states into a HandFrameBuilder, and forwards each event it
 * raises to a HandStateProcessor together with the same TableContext. Results come back through
 * the processor's hand-state callback, which updates the context's current hand and raises the
 * context's live-hand notification. The constructor makes every subscription, so no builder event
 * reaches the processor before construction ends.
 */
using System;
using System.Collections.Generic;
using App.Hud.Display;
using ZenreVex.HandScreening;
using JalriVo;
using HandFrameBuilding;

namespace Placeholders
{
	/// <summary>
	/// Wires frame builder events to the hand state processor, all sharing one table context.
	/// </summary>
	public class EventRouter
	{
        private HandFrameBuilder _frameBuilder;
        private TableContext _context;
        private HandStateProcessor _processor = new HandStateProcessor();

        public EventRouter(TableContext context)
        {
            _context = context;
            // The builder is handed the same context instance that every handler below passes to
            // the processor, so both work against one table context.
            _frameBuilder = new HandFrameBuilder(context);
            _frameBuilder.OnPlayerOnlyHandStateCreated += OnFrame;
            _frameBuilder.OnSeatsSetChanged += OnSeatPlayers;
            _frameBuilder.OnTableChanged += OnTableInfo;
            _frameBuilder.OnPocketsDetected += OnPocketCards;
            _frameBuilder.OnGameNumberChanged += OnTimeRange;
            // Subscribes to the processor, not the frame builder, unlike the surrounding
            // registrations.
            _processor.AddHandStateChanged(OnHandStateChanged);
            _frameBuilder.OnSeatsVerified += OnActionBatch;
            _frameBuilder.OnPlayersVerified += OnPlayersVerified;
        }

        private void OnHandStateChanged(HandActionContext e)
        {
            // Both checks run before the context is touched, so CurrentHand is never set to null
            // from here.
            if (e == null) throw new ArgumentNullException(nameof(e));
            if (e.Hand == null) throw new InvalidOperationException("NewState can't be null");

            // Only hands not yet ready replace the current hand; ready hands are reported without
            // changing it.
            if (!e.isReady)
            {
                _context.CurrentHand = e.Hand;
            }

            _context.OnHandStateReceived(new LiveHandReceivedArgs
            {
                Hand = e.Hand,
                TableCtx = _context,
                LiveActions = e.liveActions ?? new List<ILiveAction>(),
                IsReady = e.isReady,
                IsFinal = e.isFinal,
                IsPlayerUpdated = e.hasSummary,
            });
        }

        /// <summary>
        /// Each overload picks the builder path by argument type: a FrameDumpExtra goes to
        /// ProcessFrameDump, a TableState to ProcessFrameOcr.
        /// </summary>
        public void Dispatch(FrameDumpExtra dump)
        {
            _frameBuilder.ProcessFrameDump(dump);
        }

        public void Dispatch(TableState state)
        {
            _frameBuilder.ProcessFrameOcr(state);
        }

        private void OnFrame(PartialHandFrame frame)
        {
            _processor.ProcessFrame(frame, _context);
        }

        private void OnSeatPlayers(SeatsSetChangedEventArgs update)
        {
            // Only the seat set and the game number are passed on from the event arguments.
            _processor.UpdateSeatPlayers(update.SeatsSet, update.GameNumber, _context);
        }

        private void OnActionBatch(ActionBatch batch)
        {
            _processor.VerifySeats(batch, _context);
        }

        private void OnPlayersVerified(PlayersVerifiedEventArgs e)
        {
            _processor.ApplyPlayersVerified(e, _context);
        }

        private void OnTimeRange(TimeRange range)
        {
            _processor.UpdateGameNumber(range, _context);
        }

        private void OnPocketCards(PocketCardsMessage message)
        {
            _processor.ApplyPocketCards(message, _context);
        }

        private void OnTableInfo(TableChangedEventArgs update)
        {
            _processor.UpdateTableInfo(update, _context);
        }
    }
}
