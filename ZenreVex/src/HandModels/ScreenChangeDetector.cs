/*
 * Wraps one captured table bitmap and answers questions about it through the checks and regions of
 * a TableConfig. It also decides whether an earlier capture differs in any region that matters.
 * Seat queries pass the seat number, activeSeatsCount and IsHero to the config's getters, and
 * IsHero is read from CardDetector on first use and then cached. HasScreenChanged walks the board
 * slots, then each seat's markers, cards and action area, and stops at the first differing pixel.
 * The detector owns the bitmap, so Dispose releases it together with its FastBitmap wrapper.
 */
using System;
using System.Drawing;
using System.Linq;
using App.Choices;
using Common.Entities;
using Gurock.SmartInspect;
using dalbeRel;

namespace HandModels
{
	public sealed class ScreenChangeDetector : IDisposable
	{
		private readonly Bitmap screenBitmap;

		private readonly FastBitmap screenBitmapFast;

		private readonly int activeSeatsCount;

		/// <summary>
		/// Null until IsHero is first read, then holds CardDetector's answer for this capture.
		/// </summary>
		private bool? isHero;

		private readonly bool usePreflopFoldCheckOptim;

		private readonly TableConfig _parse71Sizes;

		private bool disposed;

		/// <summary>
		/// TryReadHeroFlag as shown always returns true, so the value is whatever CardDetector
		/// reports on first access.
		/// </summary>
		public bool IsHero
		{
			get
			{
				if (isHero.HasValue)
				{
					return isHero.Value;
				}

				if (TryReadHeroFlag(out var isHero2))
				{
					isHero = isHero2;
				}
				else
				{
					throw new InvalidOperationException("Failed to read IsHero flag");
				}

				return isHero.Value;
			}
		}

		/// <summary>
		/// Throws on a null bitmap. parse71Sizes is stored as given, and every query dereferences
		/// it.
		/// </summary>
		public ScreenChangeDetector(Bitmap screenBitmap, int activeSeatsCount, bool useOptimization, TableConfig parse71Sizes)
		{
			this.screenBitmap = screenBitmap ?? throw new ArgumentNullException("screenBitmap");
			screenBitmapFast = new FastBitmap(screenBitmap);
			this.activeSeatsCount = activeSeatsCount;
			usePreflopFoldCheckOptim = useOptimization;
			_parse71Sizes = parse71Sizes;
		}

		public bool MatchesHeroStatus(Session srcSession)
		{
			// False when the config has no NameReader.
			return _parse71Sizes.NameReader != null && ((IScreenCheck)_parse71Sizes.NameReader).IfContains(screenBitmap);
		}

		public bool TryReadHeroFlag(out bool isHero)
		{
			isHero = ((IScreenCheck)this._parse71Sizes.CardDetector).IfContains(screenBitmap);
			return true;
		}

		/// <summary>
		/// A null or differently sized old bitmap counts as changed, and a size change is logged
		/// only when the old bitmap exists. Otherwise areas are compared pixel by pixel in a fixed
		/// order, returning true at the first difference.
		/// </summary>
		public bool HasScreenChanged(Bitmap oldBitmap, Session session)
		{
			if (oldBitmap == null || oldBitmap.Size != screenBitmap.Size)
			{
				if (oldBitmap != null)
				{
					session?.LogVerbose($"The size of the screen is changed from  {oldBitmap.Size} to {screenBitmap.Size}");
				}

				return true;
			}

			Size size = screenBitmap.Size;
			if (_parse71Sizes.Seats != null)
			{
				for (int i = 0; i < _parse71Sizes.Seats.Slots.Count; i++)
				{
					CardSlot cardSlot = _parse71Sizes.Seats.Slots[i];
					// The presence probe area is compared first, so a board card appearing or
					// vanishing is caught before suit and rank are considered.
					if (IsAreaChanged(oldBitmap, ((CheckBase)cardSlot.Presence).Area.ToSeat(size), $"Board card #{i + 1}", session))
					{
						return true;
					}

					// When no card is present now, changes under the empty slot's suit and rank
					// areas are ignored.
					if (!cardSlot.Presence.IfContains(screenBitmap))
					{
						continue;
					}

					if (IsAreaChanged(oldBitmap, cardSlot.SuitArea.ToSeat(size), $"Board card #{i + 1}, Suit area", session))
					{
						return true;
					}

					if (IsAreaChanged(oldBitmap, cardSlot.RankArea.ToSeat(size), $"Board card #{i + 1}, Rank area", session))
					{
						return true;
					}
				}
			}

			// Seats are numbered from 1 to activeSeatsCount. A count of zero skips every seat
			// check.
			for (int j = 1; j <= activeSeatsCount; j++)
			{
				if (IsAreaChanged(oldBitmap, _parse71Sizes.GetBetAmountRegion(j, activeSeatsCount, IsHero).Area.ToSeat(size), $"Seat #{j}: IsInPlay area", session))
				{
					return true;
				}

				if (IsAreaChanged(oldBitmap, _parse71Sizes.GetDealerMarker(j, activeSeatsCount, IsHero).Area.ToSeat(size), $"Seat #{j}: IsActive area", session))
				{
					return true;
				}

				if (IsAreaChanged(oldBitmap, _parse71Sizes.GetHeroStackMarker(j, activeSeatsCount, IsHero).Area.ToSeat(size), $"Seat #{j}: IsDealer area", session))
				{
					return true;
				}

				// The presence of a seat's cards is compared by running the check on both
				// captures, so a flip is logged as a state change rather than a pixel difference.
				CardSlotGroup seatCards = _parse71Sizes.GetSeats(j, activeSeatsCount, usePreflopFoldCheckOptim, IsHero);
				for (int k = 0; k < seatCards.Slots.Count; k++)
				{
					CardSlot seatSlot = seatCards.Slots[k];
					bool hadCard = seatSlot.Presence.IfContains(oldBitmap);
					bool hasCard = seatSlot.Presence.IfContains(screenBitmap);
					if (hadCard != hasCard)
					{
						session?.LogVerbose($"Seat #{j} hasCard #{k + 1} changed from {hadCard} to {hasCard}");
						return true;
					}

					if (!hasCard)
					{
						continue;
					}

					if (IsAreaChanged(oldBitmap, seatSlot.SuitArea.ToSeat(size), $"Seat #{j}, card #{k + 1}, Suit area", session))
					{
						return true;
					}

					if (IsAreaChanged(oldBitmap, seatSlot.RankArea.ToSeat(size), $"Seat #{j}, card #{k + 1}, Rank area", session))
					{
						return true;
					}
				}

				if (IsAreaChanged(oldBitmap, _parse71Sizes.GetActionArea(j, activeSeatsCount, IsHero).ToSeat(size), $"Seat #{j}: stacksize", session))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Wraps the old bitmap for this call only and locks both bitmaps. Any stops at the first
		/// sampled pixel whose color differs at the same coordinates. On a change it logs a crop of
		/// the old bitmap.
		/// </summary>
		private bool IsAreaChanged(Bitmap oldBitmap, Region area, string areaName, Session session)
		{
			using (var oldBitmapSF = new FastBitmap(oldBitmap))
			{
				oldBitmapSF.Lock();
				screenBitmapFast.Lock();
				bool res = area.SampleFast(screenBitmapFast).Any((PixelSample p) => p.Color != oldBitmapSF.GetPixel(p.X, p.Y));
				if (res)
				{
					using var bm = oldBitmap.Clone(area.ToRectangle(), screenBitmap.PixelFormat);
					session?.LogBitmap(Level.Verbose, $"Changed area: {areaName}, {area}", bm);
				}
				oldBitmapSF.Unlock();
				screenBitmapFast.Unlock();
				return res;
			}
		}

		/// <summary>
		/// Uses the same size rule as HasScreenChanged but compares only the seat's action area and
		/// logs nothing.
		/// </summary>
		public bool IsStackChanged(int seat, Bitmap oldBitmap)
		{
			if (oldBitmap == null || oldBitmap.Size != screenBitmap.Size)
			{
				return true;
			}

			using (var oldBitmapSF = new FastBitmap(oldBitmap))
			{
				oldBitmapSF.Lock();
				screenBitmapFast.Lock();
				var stackSizeArea = _parse71Sizes.GetActionArea(seat, activeSeatsCount, IsHero);
				bool res = stackSizeArea.ToSeat(screenBitmap.Size).SampleFast(screenBitmapFast).Any((PixelSample p) => p.Color != oldBitmapSF.GetPixel(p.X, p.Y));
				screenBitmapFast.Unlock();
				oldBitmapSF.Unlock();
				return res;
			}
		}

		public bool TryReadPotValue(out long potValue)
		{
			long val;
			if (TextReaderHelper72.TryReadText(screenBitmap, _parse71Sizes.PotAmountArea.ToSeat(screenBitmap.Size).ToRectangle(), out val))
			{
				// The text reader's value passes through int on its way back to long.
				potValue = (int)val;
				return true;
			}
			else
			{
				potValue = 0L;
				return false;
			}
		}

		public bool TryReadSeatInPlay(int seat, out bool isInTheHand)
		{
			CheckBase areaParser = _parse71Sizes.GetHeroStackMarker(seat, activeSeatsCount, IsHero);
			isInTheHand = ((IScreenCheck)areaParser).IfContains(screenBitmap);
			return true;
		}

		public bool TryReadSeatActive(int seat, out bool isActive)
		{
			isActive = ((IScreenCheck)_parse71Sizes.GetActiveMarkerRegion(seat, activeSeatsCount, IsHero)).IfContains(screenBitmap);
			return true;
		}

		/// <summary>
		/// Stops at the first seat whose active marker region matches. It returns true in every
		/// case, so isActive carries the answer.
		/// </summary>
		public bool TryReadAnyActiveSeat(out bool isActive)
		{
			isActive = false;
			for (int i = 1; i <= activeSeatsCount; i++)
			{
				if (((IScreenCheck)_parse71Sizes.GetActiveMarkerRegion(i, activeSeatsCount, IsHero)).IfContains(screenBitmap))
				{
					isActive = true;
					return true;
				}
			}

			return true;
		}

		/// <summary>
		/// The ActionReader check gates the text read. If it fails, the result is 0 and false
		/// without reading any text.
		/// </summary>
		public bool TryReadSeatStack(int seat, out int stackSize)
		{
			if (!((IScreenCheck)_parse71Sizes.GetActionReader(seat, activeSeatsCount, IsHero)).IfContains(screenBitmap))
			{
				stackSize = 0;
				return false;
			}

			long val;
			var stackSizeArea = _parse71Sizes.GetActionArea(seat, activeSeatsCount, IsHero);
			if (TextReaderHelper72.TryReadText(screenBitmap, stackSizeArea.ToSeat(screenBitmap.Size).ToRectangle(), out val))
			{
				stackSize = (int)val;
				return true;
			}
			else
			{
				stackSize = 0;
				return false;
			}
		}

		public bool TryReadSeatAllIn(int seat, out bool isAllIn)
		{
			isAllIn = ((IScreenCheck)_parse71Sizes.GetActiveMarker(seat, activeSeatsCount, IsHero)).IfContains(screenBitmap);
			return true;
		}

		public bool TryReadSeatSittingOut(int seat, out bool isSittingOut)
		{
			isSittingOut = ((IScreenCheck)_parse71Sizes.GetStackRegion(seat, activeSeatsCount, IsHero)).IfContains(screenBitmap);
			return true;
		}

		public bool TryReadSeatWinner(int seat, out bool isWinner)
		{
			isWinner = ((IScreenCheck)_parse71Sizes.GetFoldedMarker(seat, activeSeatsCount, IsHero)).IfContains(screenBitmap);
			return true;
		}

		public bool TryReadSeatDealer(int seat, out bool isDealer)
		{
			// In the hero view, seat 1 is never reported as dealer, and PotReader is not
			// consulted.
			if (IsHero && seat == 1)
			{
				isDealer = false;
				return true;
			}

			isDealer = ((IScreenCheck)_parse71Sizes.GetPotReader(seat, activeSeatsCount, IsHero)).IfContains(screenBitmap);
			return true;
		}

		public bool TryReadSeatFolded(int seat, out bool isFolded)
		{
			// When BetReader does not match, isFolded is false and the method returns false, so
			// callers can tell "unknown" apart from "not folded".
			if (!((IScreenCheck)_parse71Sizes.GetBetReader(seat, activeSeatsCount, IsHero)).IfContains(screenBitmap))
			{
				isFolded = false;
				return false;
			}

			isFolded = ((IScreenCheck)_parse71Sizes.GetBetAmountRegion(seat, activeSeatsCount, IsHero)).IfContains(screenBitmap);
			return true;
		}

		public bool TryReadSeatLastToAct(int seat, out bool isLastToAct)
		{
			isLastToAct = ((IScreenCheck)_parse71Sizes.GetDealerMarker(seat, activeSeatsCount, IsHero)).IfContains(screenBitmap);
			return true;
		}

		/// <summary>
		/// checkCards lets already known board cards be reused instead of being read again.
		/// </summary>
		public bool ReadBoardCards(out string boardCards, string checkCards = null)
		{
			CardSlotGroup cardGroup = _parse71Sizes.GetSeats(activeSeatsCount);
			return ReadCards(cardGroup, out boardCards, checkCards);
		}

		public bool ReadSeatCards(int seat, out string cards)
		{
			CardSlotGroup cardGroup = _parse71Sizes.GetSeats(seat, activeSeatsCount, usePreflopFoldCheckOptim, IsHero);
			return ReadCards(cardGroup, out cards, null);
		}

		public bool TryReadButtonPresent(out bool isPresent)
		{
			isPresent = ((IScreenCheck)_parse71Sizes.GetDefaultReader(activeSeatsCount)).IfContains(screenBitmap);
			return true;
		}

		/// <summary>
		/// Counts slots that are present and pass the gate. While checkCards holds at least 2
		/// characters per counted card, it takes that prefix instead of reading pixels. Example:
		/// with checkCards "AhKd7c" and four present slots, slots 1 to 3 yield "AhKd7c", and slot 4
		/// needs 8 characters, so it is read from the screen and appended. The result is true only
		/// if cards was set at all.
		/// </summary>
		private bool ReadCards(CardSlotGroup cardGroup, out string cards, string checkCards = null)
		{
			cards = null;
			int num = 0;
			foreach (CardSlot item in cardGroup.Slots)
			{
				if (!item.Presence.IfContains(screenBitmap))
				{
					continue;
				}

				if (item.Gate != null && !((IScreenCheck)item.Gate).IfContains(screenBitmap))
				{
					continue;
				}

				num++;
				if (!string.IsNullOrWhiteSpace(checkCards) && num * 2 <= checkCards.Length)
				{
					cards = checkCards.Substring(0, num * 2);
					continue;
				}

				// Both reads must succeed. A failed slot adds nothing, and later cards still
				// append in order.
				if (TextReaderHelper72.TryReadText(screenBitmap, item.SuitArea.ToSeat(screenBitmap.Size).ToRectangle(), out string rank) && SuitDetector.DetectSuit(screenBitmap, item.RankArea, out Suits suit))
				{
					cards = cards + rank + suit.ToAbbreviation();
				}
			}

			return cards != null;
		}

		/// <summary>
		/// Repeated calls do nothing. The bitmap given to the constructor is disposed here, so
		/// callers must not use it afterwards.
		/// </summary>
		public void Dispose()
		{
			if (!disposed)
			{
				disposed = true;
				screenBitmap.Dispose();
				screenBitmapFast.Dispose();
			}
		}
	}
}
