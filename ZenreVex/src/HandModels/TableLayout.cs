/*
 * Describes where one seat's card slots, dealer area, bet, stack, fold and turn indicators sit on
 * screen, and which checks read them. Every area was measured around a reference seat anchor on a
 * 720×1280 screen. FromPixels stores each area as an offset from that anchor, and Translate then
 * adds the seat's own anchor. The subclasses pass their anchors into the constructor, and a
 * subclass may replace individual checks afterwards.
 */
using System;
using System.Collections.Generic;
using App.Choices;
using ButtonColors;
using D;
using ZenreVex.Import.Observers;
using PixelFilters;
using drawing = System.Drawing;

// ReSharper disable once CheckNamespace
namespace HandModels
{
	public class TableLayout
	{
		public RelativeRect ActionArea;
		public RelativeRect DealerArea;
		public CardSlotGroup Seats;
		public CheckBase HeroStackMarker;
		public CheckBase BetAmountRegion;
		public CheckBase DealerMarker;
		public CheckBase FoldedMarker;
		public CheckBase StackRegion;
		public CheckBase ActiveMarker;
		public CheckBase ActionReader;
		public CheckBase BetReader;
		public CheckBase PotReader;
		public CheckBase TimerMarker;

		public CheckBase GetActiveMarker()
		{
			return ActiveMarker;
		}


		/// <summary>
		/// The regions are produced lazily. The four fixed regions are yielded before ignoreSeats
		/// is checked, so the exception appears only when enumeration reaches the card slots.
		/// BetAmountRegion, DealerMarker and Seats must be set, which the parameterless constructor
		/// does not do.
		/// </summary>
		public IEnumerable<Region> EnumerateSeats(bool ignoreSeats, drawing::Size size)
		{
			yield return new Region(ActionArea, size);
			yield return new Region(BetAmountRegion.Region(), size);
			yield return new Region(DealerMarker.Region(), size);
			yield return new Region(DealerArea, size);
			if (ignoreSeats)
			{
				throw new NotSupportedException("Ignoring seats is not supported");
			}
			foreach (var slot in Seats.Slots)
			{
				yield return new Region(slot.RankArea, size);
				yield return new Region(slot.SuitArea, size);
			}
		}

		public List<IScreenCheck> Classifiers = new List<IScreenCheck>();

		/// <summary>
		/// Leaves every area and check at its default value; fields must be assigned before the
		/// layout is read.
		/// </summary>
		public TableLayout()
		{
		}

		public TableLayout(int x, int y, drawing::Size screenSize)
		{
			// The offsets are divided by BaseSize while Translate divides the anchor by
			// screenSize, so the two agree when screenSize is 720×1280. For example, at anchor
			// (669, 331) X = (15 − 59) / 720 + 669 / 720 ≈ 0.868.
			ActionArea = RelativeRect.FromPixels(15, 855, 80, 22, new drawing::Point(59, 800), BaseSize).Translate(x, y, screenSize);
			DealerArea = RelativeRect.FromPixels(37, 410, 35, 34, new drawing::Point(59, 331), BaseSize).Translate(x, y, screenSize);
			DealerMarker = new ScreenCheckBase(RelativeRect.FromPixels(684, 806, 1, 1, new drawing::Point(669, 800), BaseSize).Translate(x, y, screenSize), "#5E3030");
			HeroStackMarker = new ScreenCheckBase(RelativeRect.FromPixels(349, 1121, 2, 2, new drawing::Point(364, 1027), BaseSize).Translate(x, y, screenSize), "#FFFFFF");
			ActiveMarker = new ScreenCheckBase(RelativeRect.FromPixels(623, 726, 2, 2, new drawing::Point(669, 800), BaseSize).Translate(x, y, screenSize), "#D9C42B");
			FoldedMarker = new ScreenCheckBase(RelativeRect.FromPixels(401, 989, 1, 1, new drawing::Point(364, 1027), BaseSize).Translate(x, y, screenSize), "#777777");
			// Order matters: BetAmountRegion and StackRegion reuse FoldedMarker's region, and
			// BetReader reuses BetAmountRegion's region, so each must be built after the check it
			// reads.
			BetAmountRegion = new ColorButtonCheck(RelativeRect.FromPixels(699, 832, 1, 1, new drawing::Point(669, 800), BaseSize).Translate(x, y, screenSize), FoldedMarker.Region());
			BetReader = new NoRedRegionCheck(BetAmountRegion.Region());
			ActionReader = new WhiteBorderCheck(ActionArea);
			StackRegion = new AreaEmptyCheck(FoldedMarker.Region());
			PotReader = new YellowHighlightCheck(RelativeRect.FromPixels(12, 723, 80, 21, new drawing::Point(59, 800), BaseSize).Translate(x, y, screenSize), ActionArea);
			Seats = new CardSlotGroup
			{
				Slots = new List<CardSlot>
				{
					new CardSlot
					{
						SuitArea = RelativeRect.FromPixels(13, 769, 26, 19, new drawing::Point(59, 800), BaseSize).Translate(x, y, screenSize),
						RankArea = RelativeRect.FromPixels(27, 799, 24, 22, new drawing::Point(59, 800), BaseSize).Translate(x, y, screenSize),
						Presence = new NeutralBrightFilter(RelativeRect.FromPixels(12, 807, PresenceSize.Width, PresenceSize.Height, new drawing::Point(59, 800), BaseSize).Translate(x, y, screenSize))
					},
					new CardSlot
					{
						SuitArea = RelativeRect.FromPixels(58, 769, 26, 19, new drawing::Point(59, 800), BaseSize).Translate(x, y, screenSize),
						RankArea = RelativeRect.FromPixels(72, 799, 24, 22, new drawing::Point(59, 800), BaseSize).Translate(x, y, screenSize),
						Presence = new NeutralBrightFilter(RelativeRect.FromPixels(57, 807, PresenceSize.Width, PresenceSize.Height, new drawing::Point(59, 800), BaseSize).Translate(x, y, screenSize))
					}
				},
				PrimaryArea = RelativeSize.FromPixels(CardSize.Width, CardSize.Height, BaseSize),
				SecondaryArea = RelativeSize.FromPixels(CardSize.Width, CardSize.Height, BaseSize)
			};
			// Gates are attached after the group exists because each one needs the group's
			// SecondaryArea along with the slot's own areas.
			foreach (CardSlot slot in Seats.Slots)
			{
				slot.Gate = new ChipCountReader(slot.SuitArea, slot.RankArea, Seats.SecondaryArea);
			}
		}

		private static drawing::Size BaseSize = new drawing::Size(720, 1280);

		private static drawing::Size CardSize = new drawing::Size(44, 61);
		/// <summary>
		/// Size of the small patch checked for a card's presence, for example 5×5 base pixels at
		/// (12, 807) relative to the anchor.
		/// </summary>
		private static drawing::Size PresenceSize = new drawing::Size(5, 5);
	}
}
