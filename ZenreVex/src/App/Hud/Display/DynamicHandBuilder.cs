/*
 * Turns parsed live table messages into HandRecord snapshots for the HUD, one hand per game
 * number. ProcessSequence is the single entry point and runs under a lock. A StartHand sequence
 * builds and registers a new hand. Action and Deal sequences look up that hand by game number,
 * change a clone of it and store the clone back. The two dictionaries share the game number key
 * and are filled together, so a game's StartHand must be processed before its Action or Deal
 * sequences, or ProcessSequence throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Choices;
using Common;
using dalbeRel;
using ZenreVex.Config;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Parsing;
using ZenreVex.Poker;
using HandModels;

namespace App.Hud.Display
{
	public class DynamicHandBuilder
	{
		private readonly SideSoftware sideSoftware;
		private readonly IHeronameProvider heronameProvider;
		private readonly IResolver titleResolver;
		private readonly IValidator titleValidator;
		private Rooms room;
		public Rooms GetRoom() => room;
		public void SetRoom(Rooms a) => room = a;

		/// <summary>
		/// Guards both dictionaries; every read and write of them happens inside ProcessSequence
		/// while this lock is held.
		/// </summary>
		private readonly object syncRoot = new object();
		/// <summary>
		/// Latest snapshot of each live hand, keyed by game number; after each StartHand at most
		/// one entry per table handle remains.
		/// </summary>
		private Dictionary<long, HandRecord> handsByGame = new Dictionary<long, HandRecord>();
		/// <summary>
		/// Street that new actions are appended to, per game; set to Preflop at hand start and
		/// moved by each Deal sequence.
		/// </summary>
		private Dictionary<long, Streets> currentStreetByGame = new Dictionary<long, Streets>();

		private TableWindowTracker tableTracker = Workflow.Get<TableWindowTracker>();

		public DynamicHandBuilder(Rooms room, SideSoftware sideSoftware, IHeronameProvider heroname, IResolver provider, IValidator netProvider)
		{
			this.sideSoftware = sideSoftware;
			heronameProvider = heroname;
			titleResolver = provider;
			titleValidator = netProvider;
			SetRoom(room);
		}

		/// <summary>
		/// Returns a new HandRecord for each handled sequence, or null when the StartHand title
		/// can't be resolved or the game type is unsupported. Action and Deal sequences for a game
		/// number with no registered hand, and any other sequence type, fall through to the
		/// InvalidOperationException at the end.
		/// </summary>
		public HandRecord ProcessSequence(DynamicMessagesSequence sequence)
		{
			lock (syncRoot)
			{
				if (sequence.Type == DynamicMessageTypes.StartHand)
				{
					StartHandMessageData msg = sequence.StartHandMessage;
					var hand = CreateHand(msg);

					// The window caption supplies table details that the start message lacks; a
					// null parse returns before the hand is registered, so later messages for this
					// game will throw.
					var windowTitle = new Poller().Poll(() => Common.WinApiHelper.SafeNativeMethods.GetWindowTitle(hand.TableHwnd), titleValidator, 50, 2000);
					ParsedTitle titleData = titleResolver.Resolve(windowTitle);

					if (titleData == null)
					{
						ZenreVex.Common.LogSessions.Hud.LogWarning("titleData is null for " + windowTitle);
						return null;
					}

					HandImportMapper.ApplyTableInfo(hand, titleData);

					if (!GameRules.IsSupported(hand.GetTableSettings().GameType))
					{
						ZenreVex.Common.LogSessions.Hud.LogWarning("DynamicHand not parsed because hand.IsOmaha == false && titleData.IsHoldem == false");
						ZenreVex.Common.LogSessions.Hud.LogObjectValue("titleData", Common.JsonHelper.Serialize(titleData));

						return null;
					}

					// Hero name falls back in order: the name sent in the message (only the
					// caption parser fills it), then the provider given the room and the seated
					// nicknames, then the room's configured name.
					hand.HeroName = msg.Heroname ?? heronameProvider.GetHeroname(GetRoom(), hand.Players.ToList(x => x.Nickname)) ?? ConfigRooms.Instance.GetHeroname(GetRoom());

					if (hand.HeroName != null)
					{
						// Hero detection runs before sitting-out players are removed below, so a
						// sitting-out hero is still found and kept in SittingOutHero while HasHero
						// stays false.
						PlayerState heroInHand = hand.Players.FirstOrDefault(x => x.Nickname == hand.HeroName);
						if (heroInHand != null)
						{
							heroInHand.IsHero = true;

							if (heroInHand.IsSittingOut)
								hand.SittingOutHero = heroInHand;
							else
							{
								hand.HasHero = true;
								hand.Hero = heroInHand;
							}
						}
					}

					hand.Players.RemoveAll(x => x.IsSittingOut);

					// A missing tracker flag counts as false, so this can only switch tracking on,
					// never off.
					hand.GetTableSettings().GameType.IsTracked = hand.GetTableSettings().GameType.IsTracked || tableTracker.GetTrackedFlag(hand.TableHwnd).GetValueOrDefault();

					hand.StreetList = new List<StreetSnapshot> { new StreetSnapshot { Street = Streets.Preflop } };

					if (sequence.ContainsEarlyActions)
					{
						// OfType skips the StartHand message at the head of the sequence; all
						// buffered actions are filed under Preflop in arrival order.
						foreach (var earlyAction in sequence.Messages.OfType<ActionMessageData>())
						{
							ActionInHand actionInHand = new ActionInHand()
							{
								Nickname = earlyAction.Nickname,
								Type = earlyAction.ActionType,
								Amount = earlyAction.BetAmount,
							};
							hand.HasNoActions = false;
							hand.GetStreet(Streets.Preflop).Actions.Add(actionInHand);
						}
					}

					// Dropping any older hand on the same table handle keeps one live hand per
					// table.
					handsByGame.RemoveAll(x => x.Value.TableHwnd == hand.TableHwnd);
					handsByGame.AddIfNotExists(hand.GameNumber, hand);
					currentStreetByGame.AddIfNotExists(hand.GameNumber, Streets.Preflop);

					hand.Profile = GameTypeProfileHelper.GetGameTypeProfile(hand) ?? GameTypeProfile.Unrecognized;

					hand.IsPrepared = true;
					hand.SourceInfo.SideSoftware = sideSoftware;

					hand.DynamicMessage = sequence;
					return hand;
				}

				if (sequence.Type == DynamicMessageTypes.Action)
				{
					HandRecord hand = handsByGame.GetValue(sequence.GameNumber);
					var msg = (ActionMessageData)sequence.FirstMessage;

					var actionInHand = new ActionInHand()
					{
						Nickname = msg.Nickname,
						Type = msg.ActionType,
						Amount = msg.BetAmount,
					};

					if (hand != null)
					{
						// Changes go into a copy so HandRecords returned earlier keep their own
						// action lists; the copy then replaces the stored hand.
						var updatedHand = CloneHand(hand);
						var actions = updatedHand.GetStreet(currentStreetByGame.GetValue(updatedHand.GameNumber)).Actions;

						// For Pacific sources, a raise after preflop on a street with no Bet yet
						// is recorded as a Bet; e.g. check then raise 4 on the flop stores check
						// then bet 4.
						if (sideSoftware.IsPacific() && actionInHand.Type == ActionTypes.Raise && currentStreetByGame.GetValue(updatedHand.GameNumber) != Streets.Preflop)
						{
							if (actions.All(x => x.Type != ActionTypes.Bet))
							{
								actionInHand.Type = ActionTypes.Bet;
							}
						}

						actions.Add(actionInHand);
						handsByGame.AddOrSet(hand.GameNumber, updatedHand);

						updatedHand.DynamicMessage = sequence;

						return updatedHand;
					}
				}

				if (sequence.Type == DynamicMessageTypes.Deal)
				{
					HandRecord hand = handsByGame.GetValue(sequence.GameNumber);
					var msg = (DealMessageData)sequence.FirstMessage;

					if (hand != null)
					{
						var updatedHand = CloneHand(hand);
						var street = updatedHand.GetStreet(msg.Street);
						// The first deal of a street opens it.
						if (street == null)
						{
							street = new StreetSnapshot { Street = msg.Street };
							updatedHand.StreetList.Add(street);
						}
						// Later actions for this game go to this street, even when the Deal names
						// a street that is already open.
						currentStreetByGame[sequence.GameNumber] = street.Street;

						if (msg.NewBoardCards?.Count > 0)
						{
							street.BoardCards.AddRange(msg.NewBoardCards);
							// For streets ordered after Flop, the first new card is also kept as
							// BoardStreetCard.
							if (msg.Street > Streets.Flop)
								street.BoardStreetCard = msg.NewBoardCards[0];
						}

						handsByGame.AddOrSet(sequence.GameNumber, updatedHand);

						updatedHand.DynamicMessage = sequence;
						return updatedHand;
					}
				}
			}

			throw new InvalidOperationException("position 1");
		}

		/// <summary>
		/// Maps the start message into a fresh HandRecord with table settings, players and source
		/// info; title data, hero and street list are added by ProcessSequence afterwards.
		/// </summary>
		private HandRecord CreateHand(StartHandMessageData msg)
		{
			if (msg == null)
				throw new ArgumentNullException("msg");

			var hand = new HandRecord();

			hand.SetTableSettings(new TableSettings
			{
				Network = GetRoom().ConvertToNetwork(),
				Blinds = new BlindSettings
				{
					SmallBlind = msg.SBAmount,
					BigBlind = msg.BBAmount,
					Ante = msg.Ante
				},
				TableSize = msg.TableSize,
			});

			hand.GameNumber = msg.GameNumber;
			hand.SourceInfo = new HandBuildSourceInfo() { IsDynamic = true };
			hand.TableHwnd = msg.TableHwnd;
			// Becomes false only when an early action is added in ProcessSequence.
			hand.HasNoActions = true;
			hand.Players = msg.Players.ToList(x => new PlayerState(x.Nickname)
			{
				IsSittingOut = x.IsSittingOut,
				Stack = x.InitialStacksize,
				SeatPosition = x.Position,
				SeatNumber = x.SeatNmb,
			});

			return hand;
		}

		/// <summary>
		/// Copies a hand for copy-on-write updates: players, streets and actions become new
		/// objects, while Details, the AllPlayers entries and each street's BoardCards list are
		/// shared with the source.
		/// </summary>
		private HandRecord CloneHand(HandRecord hand)
		{
			var ret = new HandRecord()
			{
				GameNumber = hand.GameNumber,
				TableHwnd = hand.TableHwnd,
			};

			ret.SetTableSettings(hand.GetTableSettings().Clone());

			ret.IsPrepared = hand.IsPrepared;
			ret.HeroName = hand.HeroName;
			ret.HasHero = hand.HasHero;
			ret.AllPlayers = hand.AllPlayers.ToList();
			ret.Details = hand.Details;
			ret.Profile = hand.Profile;

			ret.SourceInfo.IsDynamic = true;
			ret.SourceInfo.SideSoftware = hand.SourceInfo.SideSoftware;

			ret.Players = hand.Players.Select(x => new PlayerState(null)
			{
				Nickname = x.Nickname,
				Stack = x.Stack,
				IsHero = x.IsHero,
				SeatNumber = x.SeatNumber,
				SeatPosition = x.SeatPosition,
				IsSittingOut = x.IsSittingOut,
			}).ToList();

			// Hero is looked up again among the copied players so it points into ret.Players;
			// HasHero is only set for a hero who stays in Players, so First finds a match.
			ret.Hero = ret.HasHero ? ret.Players.First(x => x.Nickname == ret.HeroName) : null;

			if (ret.Hero == null)
				ret.SittingOutHero = hand.SittingOutHero;

			ret.StreetList = hand.StreetList.Select(x => new StreetSnapshot()
			{
				Street = x.Street,
				BoardCards = x.BoardCards,
				BoardStreetCard = x.BoardStreetCard,
				Actions = x.Actions.Select(y => new ActionInHand
				{
					Nickname = y.Nickname,
					Amount = y.Amount,
					Type = y.Type,
					IsDynamicallyProcessed = y.IsDynamicallyProcessed
				}).ToList()
			}).ToList();
			return ret;
		}
	}
}
