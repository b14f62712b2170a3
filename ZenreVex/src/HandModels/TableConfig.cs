/*
 * Holds fixed screen geometry for one table client, measured on a 720×1280 portrait screen. It
 * contains five board card slots, a seat layout for each supported table size keyed by seat
 * number, and a few shared checks. Almost every accessor validates the seat and table size, then
 * reads one member of the chosen TableLayout. Seat 1 can be redirected to ActiveLayout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using App.Choices;
using D;
using ZenreVex.Import.Observers;
using ZenreVex.Layouts;
using PixelFilters;
using graphics = System.Drawing;

// ReSharper disable once CheckNamespace

namespace HandModels
{
	public class TableConfig
	{
		public TableConfig()
		{
			Seats = new CardSlotGroup {Slots = new List<CardSlot>()};
			// Builds the five board slots 81 base pixels apart; for example, slot 2 has its suit
			// area at x = 167 + 162 = 329, its rank area at x = 350, and its presence probe at x =
			// 373.
			for (int i = 0; i < 5; i++)
			{
				List<CardSlot> slots = Seats.Slots;
				CardSlot slot = new CardSlot();
				slot.SuitArea = RelativeRect.FromPixels(167 + (81 * i), 629, 38, 30, BaseScreenSize);
				slot.RankArea = RelativeRect.FromPixels(188 + (81 * i), 677, 40, 40, BaseScreenSize);
				slot.Presence = new FilteredColorRegion(new NeutralBrightFilter(RelativeRect.FromPixels(211 + (81 * i), 653, 4, 4, BaseScreenSize), 120));
				slots.Add(slot);
				Seats.PrimaryArea = RelativeSize.FromPixels(61, 89, BaseScreenSize);
				Seats.SecondaryArea = RelativeSize.FromPixels(73, 101, BaseScreenSize);
			}
		}

		public TableLayout GetLayout(int seatNumber, int tableSize, bool useActiveLayout)
		{
			ValidateSeat(seatNumber, tableSize);
			// Only seat 1 can be swapped for ActiveLayout; every other seat always comes from
			// SeatLayouts.
			if (useActiveLayout && seatNumber == 1)
			{
				return ActiveLayout;
			}
			// Cannot miss once validation passes, because each inner dictionary holds every seat
			// from 1 up to its table size.
			return SeatLayouts[tableSize][seatNumber];
		}

		public CheckBase GetActionReader(int seatNumber, int tableSize, bool useActiveLayout)
		{
			return GetLayout(seatNumber, tableSize, useActiveLayout).ActionReader;
		}

		public CheckBase GetBetReader(int seatNumber, int tableSize, bool useActiveLayout)
		{
			return GetLayout(seatNumber, tableSize, useActiveLayout).BetReader;
		}

		public CheckBase GetPotReader(int seatNumber, int tableSize, bool useActiveLayout)
		{
			return GetLayout(seatNumber, tableSize, useActiveLayout).PotReader;
		}

		public CheckBase GetFoldedMarker(int seatNumber, int tableSize, bool useActiveLayout)
		{
			return GetLayout(seatNumber, tableSize, useActiveLayout).FoldedMarker;
		}

		public CheckBase GetHeroStackMarker(int seatNumber, int tableSize, bool useActiveLayout)
		{
			return GetLayout(seatNumber, tableSize, useActiveLayout).HeroStackMarker;
		}

		public CheckBase GetStackRegion(int seatNumber, int tableSize, bool useActiveLayout)
		{
			return GetLayout(seatNumber, tableSize, useActiveLayout).StackRegion;
		}

		public CheckBase GetActiveMarker(int seatNumber, int tableSize, bool useActiveLayout)
		{
			return GetLayout(seatNumber, tableSize, useActiveLayout).GetActiveMarker();
		}

		public CheckBase GetBetAmountRegion(int seatNumber, int tableSize, bool useActiveLayout)
		{
			return GetLayout(seatNumber, tableSize, useActiveLayout).BetAmountRegion;
		}

		public CheckBase GetDealerMarker(int seatNumber, int tableSize, bool useActiveLayout)
		{
			return GetLayout(seatNumber, tableSize, useActiveLayout).DealerMarker;
		}

		public RelativeRect GetActionArea(int seatNumber, int tableSize, bool useActiveLayout)
		{
			return GetLayout(seatNumber, tableSize, useActiveLayout).ActionArea;
		}

		/// <summary>
		/// tableSize is ignored; every size shares the same board slots built in the constructor.
		/// </summary>
		public CardSlotGroup GetSeats(int tableSize)
		{
			return Seats;
		}

		public CheckBase GetActiveMarkerRegion(int seatNumber, int tableSize, bool useActiveLayout)
		{
			return GetLayout(seatNumber, tableSize, useActiveLayout).ActiveMarker;
		}

		/// <summary>
		/// tableSize is ignored, and the result comes from ActiveLayout whatever the seat.
		/// </summary>
		public CheckBase GetDefaultReader(int tableSize)
		{
			return ActiveLayout.DealerCheck;
		}

		public CardSlotGroup GetSeats(int seatNumber, int tableSize, bool ignoreSeats, bool useActiveLayout)
		{
			// Validation runs first, so a bad seat or table size raises its own exception before
			// the ignoreSeats check.
			ValidateSeat(seatNumber, tableSize);
			if (ignoreSeats)
			{
				throw new NotSupportedException("Ignoring seats is not supported");
			}
			return GetLayout(seatNumber, tableSize, useActiveLayout).Seats;
		}

		public RelativeRect GetDealerArea(int seatNumber, int tableSize, bool useActiveLayout)
		{
			return GetLayout(seatNumber, tableSize, useActiveLayout).DealerArea;
		}

		/// <summary>
		/// Seats are numbered from 1; for example, seat 0 or seat 7 at a six-seat table is
		/// rejected.
		/// </summary>
		private void ValidateSeat(int seatNumber, int tableSize)
		{
			ValidateTableSize(tableSize);
			if (seatNumber <= 0 || seatNumber > tableSize)
			{
				throw new ArgumentOutOfRangeException("seatNmb");
			}
		}

		/// <summary>
		/// Two checks are applied in turn: the size must lie between 2 and 10, and it must also
		/// have an entry in SeatLayouts. For example, 3 or 10 passes the range check but throws
		/// NotSupportedException, because only 2, 6, 8 and 9 are present.
		/// </summary>
		private void ValidateTableSize(int tableSize)
		{
			if (tableSize <= 1 || tableSize > 10)
			{
				throw new ArgumentOutOfRangeException(nameof(tableSize));
			}
			if (SeatLayouts.ContainsKey(tableSize) == false)
			{
				throw new NotSupportedException(string.Format("TableSize {0} is not supported", tableSize));
			}
		}

		/// <summary>
		/// Width 720 and height 1280, a portrait screen; the pixel constants in this class and in
		/// the seat layouts are measured against it.
		/// </summary>
		public static graphics::Size BaseScreenSize = new graphics::Size(720, 1280);

		/// <summary>
		/// Every listed size has the same 9:16 ratio as the base, for example 450 / 800 = 0.5625,
		/// so relative areas keep their shape on each of them.
		/// </summary>
		public static List<graphics::Size> TableSizes = new List<graphics::Size>()
		{
			new graphics::Size(450, 800),
			new graphics::Size(540, 960),
			new graphics::Size(720, 1280),
			new graphics::Size(900, 1600)
		};

		public CardSlotGroup Seats;
		public CheckBase LastMarker;

		public CheckBase NameReader = new CompositeCheck2();

		public ZenreVex.Ocr.BitmapTemplateConfig ButtonTemplate = new ZenreVex.Ocr.BitmapTemplateConfig
		{
			BitmapTemplateFilePath = Path.Combine(Environment.CurrentDirectory, "ocr", "data", "pokermaster",
				"pmButton.png"),
			BaseScreenSize = BaseScreenSize,
			BaseTemplateSize = new graphics::Size(32, 32)
		};

		public CheckBase CardDetector = new GoldButtonDetector();

		/// <summary>
		/// Maps table size to seat number to layout. Each pair of numbers is the seat's anchor
		/// pixel on the base screen, and seat 1 is always at the bottom centre (364, 1027).
		/// </summary>
		public Dictionary<int, Dictionary<int, TableLayout>> SeatLayouts = new Dictionary<int, Dictionary<int, TableLayout>>()
		{
			{
				8, new Dictionary<int, TableLayout>()
				{
					{1, new BottomSeatLayout(364, 1027, BaseScreenSize)},
					{2, new LeftSeatLayout(59, 800, BaseScreenSize)},
					{3, new LeftSeatLayout(59, 563, BaseScreenSize)},
					{4, new LeftSeatLayout(59, 331, BaseScreenSize)},
					{5, new TopSeatLayout(364, 120, BaseScreenSize)},
					{6, new RightSeatLayout(669, 331, BaseScreenSize)},
					{7, new RightSeatLayout(669, 563, BaseScreenSize)},
					{8, new RightSeatLayout(669, 800, BaseScreenSize)}
				}
			},
			{
				9, new Dictionary<int, TableLayout>()
				{
					{1, new BottomSeatLayout(364, 1027, BaseScreenSize)},
					{2, new LeftSeatLayout(59, 800, BaseScreenSize)},
					{3, new LeftSeatLayout(59, 563, BaseScreenSize)},
					{4, new LeftSeatLayout(59, 331, BaseScreenSize)},
					{5, new LeftSeatLayout(242, 147, BaseScreenSize)},
					{6, new LeftSeatLayout(487, 147, BaseScreenSize)},
					{7, new RightSeatLayout(669, 331, BaseScreenSize)},
					{8, new RightSeatLayout(669, 563, BaseScreenSize)},
					{9, new RightSeatLayout(669, 800, BaseScreenSize)}
				}
			},
			{
				2, new Dictionary<int, TableLayout>()
				{
					{1, new BottomSeatLayout(364, 1027, BaseScreenSize)},
					{2, new TopSeatLayout(364, 120, BaseScreenSize)}
				}
			},
			{
				6, new Dictionary<int, TableLayout>()
				{
					{1, new BottomSeatLayout(364, 1027, BaseScreenSize)},
					{2, new LeftSeatLayout(59, 800, BaseScreenSize)},
					{3, new LeftSeatLayout(59, 563, BaseScreenSize)},
					{4, new TopSeatLayout(364, 120, BaseScreenSize)},
					{5, new RightSeatLayout(669, 563, BaseScreenSize)},
					{6, new RightSeatLayout(669, 800, BaseScreenSize)}
				}
			}
		};

		public RelativeRect PotAmountArea =
			RelativeRect.FromPixels(398, 432, 41, 16, BaseScreenSize);

		public ZenreVex.Layouts.TableLayout ActiveLayout = new ZenreVex.Layouts.TableLayout();

		/// <summary>
		/// Unlike the other areas, this probe is measured against a 754×1340 base, so it sits at
		/// 263 / 754 and 1053 / 1340 of the screen.
		/// </summary>
		public static IScreenCheck GoldButtonClassifier = new ScreenCheckBase(RelativeRect.FromPixels(263, 1053, 1, 1, new graphics::Size(754, 1340)), "#D9AF6D");
		public static IScreenCheck EmptyClassifier = new DarkPanelDetector();
	}
}
