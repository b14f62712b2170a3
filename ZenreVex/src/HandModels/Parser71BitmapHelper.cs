/*
 * Checks whether parts of a captured table bitmap match expected colors or pixel patterns, and
 * builds the table layout that wires these checks to seat and card positions. Each check's
 * IfContains(Bitmap) maps a RelativeRect to pixel space for the bitmap's size with ToSeat and
 * samples pixels there. Some checks combine fixed single-point color probes with pixel counts.
 * TableLayout's constructor creates every check against a 720x1280 reference. It also defines two
 * card slots whose second copy is the first shifted 80 reference pixels to the right.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using App.Choices;
using ButtonColors;
using Common;
using ZenreVex.Extensions;
using ZenreVex.Import.Observers;
using HandModels;
using PixelFilters;
using Range = ZenreVex.Common.Range;

namespace HandModels
{
	/// <summary>
	/// One card position. ScreenChangeDetector reads and compares its areas only while Presence
	/// reports a card.
	/// </summary>
	public class CardSlot
	{
		/// <summary>
		/// ReadCards passes this area to the text reader, and the text it returns becomes the rank
		/// part of the card string.
		/// </summary>
		public RelativeRect SuitArea;

		/// <summary>
		/// ReadCards passes this area to SuitDetector, and the suit's abbreviation is appended
		/// after the text read from SuitArea.
		/// </summary>
		public RelativeRect RankArea;

		public IScreenCheck Presence;

		/// <summary>
		/// Optional. When it is non-null and its IfContains fails, ReadCards skips the slot. It
		/// must also implement IScreenCheck, because ReadCards casts it.
		/// </summary>
		public CheckBase Gate;
	}

	public class CardSlotGroup
	{
		public RelativeSize PrimaryArea;

		public RelativeSize SecondaryArea;

		/// <summary>
		/// Order matters: ReadCards appends cards in list order and counts present slots to match
		/// prefixes of checkCards.
		/// </summary>
		public List<CardSlot> Slots = new List<CardSlot>();
	}
}

namespace ZenreVex.Import.Observers
{
	/// <summary>
	/// Reports an area as empty when every sampled pixel is a button color or gray.
	/// </summary>
	public class AreaEmptyCheck : CheckBase, IScreenCheck
	{
		private readonly RelativeRect _checkArea;

		private RelativeRect _area;

		public AreaEmptyCheck(RelativeRect checkArea)
		{
			_checkArea = checkArea;
		}

		private bool IsTransparentPixels(Color color)
		{
			return ColorButtonCheck.IsButtonOrGray(color);
		}

		public RelativeRect Area
		{
			get => _area;
			set => _area = value;
		}

		public bool IfContains(Bitmap screen_original_bitmap)
		{
			// Samples every pixel of _checkArea, not Area. All returns true on an empty sequence,
			// so a zero-size area counts as empty.
			return _checkArea.ToSeat(screen_original_bitmap.Size).EnumerateBitmap(screen_original_bitmap, 1, 1).All(p => IsTransparentPixels(p.Color));
		}
	}

	/// <summary>
	/// True when the colorRatioCheck probe matches and the edge row shows no early white pixel.
	/// </summary>
	public class EmptySeatCheck : CheckBase, IScreenCheck
	{
		private RelativeRect _area;

		public bool IfContains(Bitmap screen_original_bitmap)
		{
			if (!colorRatioCheck.IfContains(screen_original_bitmap))
			{
				return false;
			}

			return !HasWhiteEdge(screen_original_bitmap);
		}

		/// <summary>
		/// Scans edgeArea from left to right and stops at the first pixel that is white at
		/// threshold 150. The result is true only if few non-white pixels came before it, and false
		/// if no pixel is white.
		/// </summary>
		private bool HasWhiteEdge(Bitmap bitmap)
		{
			int count = 0;
			foreach (PixelSample pixel in edgeArea.ToSeat(bitmap.Size).EnumerateBitmap(bitmap, 1, 1))
			{
				if (pixel.Color.IsWhite(150))
				{
					// count holds the non-white pixels seen before this one. For a 720-wide bitmap
					// the limit is 0.0185 × 720 ≈ 13.3, so a first white pixel at index 0 to 13
					// counts as an edge.
					return count <= 0.018518518518518517 * bitmap.Width;
				}

				count++;
			}

			return false;
		}

		public RelativeRect Area
		{
			get => _area;
			set => _area = value;
		}

		/// <summary>
		/// Given as a 70x1 pixel row on a 540x960 reference, so it follows the capture's scale.
		/// </summary>
		public static RelativeRect edgeArea = RelativeRect.FromPixels(139, 805, 70, 1, new Size(540, 960));

		public static ScreenCheckBase colorRatioCheck = new ScreenCheckBase(261, 1017, new Size(720, 1280), ColorHelper.ToSystemDrawingColor("#CD4949"));
	}

	/// <summary>
	/// True if either fixed white probe matches, or else if at least 2 of the 16 pixels in the 4x4
	/// whiteCountArea are white at threshold 200.
	/// </summary>
	public class WhiteCountCheck : CheckBase, IScreenCheck
	{
		private RelativeRect _area;

		public bool IfContains(Bitmap screen_original_bitmap)
		{
			if (whiteTopCheck.IfContains(screen_original_bitmap) || whiteBottomCheck.IfContains(screen_original_bitmap))
			{
				return true;
			}

			return whiteCountArea.ToSeat(screen_original_bitmap.Size).EnumerateBitmap(screen_original_bitmap, 1, 1).CountAtLeast(2, p => p.Color.IsWhite(200));
		}

		public RelativeRect Area
		{
			get => _area;
			set => _area = value;
		}

		public static ScreenCheckBase whiteTopCheck = new ScreenCheckBase(332, 1142, new Size(720, 1280), ColorHelper.ToSystemDrawingColor("#ffffff"));

		/// <summary>
		/// This probe is measured on a 540x960 reference, unlike whiteTopCheck, which uses
		/// 720x1280.
		/// </summary>
		public static ScreenCheckBase whiteBottomCheck = new ScreenCheckBase(311, 849, new Size(540, 960), ColorHelper.ToSystemDrawingColor("#ffffff"));

		public static RelativeRect whiteCountArea = RelativeRect.FromPixels(170, 760, 4, 4, new Size(540, 960));
	}

	/// <summary>
	/// Logical OR of WhiteCountCheck and the wrapped check. The wrapped check is cast to
	/// IScreenCheck, so it must implement that interface or the cast throws.
	/// </summary>
	public class CompositeCheck : CheckBase, IScreenCheck
	{
		private readonly CheckBase _inner;

		private RelativeRect _area;

		public CompositeCheck(CheckBase inner)
		{
			_inner = inner;
		}

		public bool IfContains(Bitmap screen_original_bitmap)
		{
			// WhiteCountCheck keeps its probes in static fields, so a fresh instance on each call
			// behaves the same as a reused one.
			if (new WhiteCountCheck().IfContains(screen_original_bitmap))
			{
				return true;
			}

			return ((IScreenCheck)_inner).IfContains(screen_original_bitmap);
		}

		public RelativeRect Area
		{
			get => _area;
			set => _area = value;
		}
	}

	/// <summary>
	/// True when the column scan finds too few white pixels.
	/// </summary>
	public class RowBackgroundCheck : CheckBase, IScreenCheck
	{
		private RelativeRect _area;

		public bool IfContains(Bitmap screen_original_bitmap)
		{
			return !TryReadFoldText(screen_original_bitmap);
		}

		public RelativeRect Area
		{
			get => _area;
			set => _area = value;
		}

		/// <summary>
		/// Walks one pixel column from top to bottom. Rows inside the ticketNumberRange and
		/// foldButtonRange spans reset the counter, pure-white pixels (threshold 255) add to it,
		/// and other pixels leave it unchanged. The scan returns true as soon as the counter
		/// reaches 20 per 1280 rows of height.
		/// </summary>
		private bool TryReadFoldText(Bitmap bitmap)
		{
			// 0.40277 × 720 = 290, so at width 540 the column is (int)217.5 = 217.
			int num = (int)(AreaCoordinate * bitmap.Width);
			Range range = new Range(ticketNumberRange.Y * bitmap.Height, (ticketNumberRange.Y + ticketNumberRange.Height) * bitmap.Height);
			Range range2 = new Range(foldButtonRange.Y * bitmap.Height, (foldButtonRange.Y + foldButtonRange.Height) * bitmap.Height);
			int num3 = 0;

			for (int i = 0; i < bitmap.Height; i++)
			{
				if (range.Contains(i, 1e-05) || range2.Contains(i, 1e-05))
				{
					num3 = 0;
				}
				else if (bitmap.GetPixel(num, i).IsWhite(255))
				{
					num3++;
					// The threshold scales with height: 20 at 1280 rows, 15 at 960.
					if (num3 >= 20.0 * (double)bitmap.Height / 1280.0)
					{
						return true;
					}
				}
			}

			return false;
		}

		private double AreaCoordinate = 0.4027777777777778;

		private RelativeRect ticketNumberRange = RelativeRect.FromPixels(160, 619, 263, 108, new Size(720, 1280));

		private RelativeRect foldButtonRange = RelativeRect.FromPixels(286, 1127, 153, 102, new Size(720, 1280));
	}
}

namespace ZenreVex.Layouts
{
	/// <summary>
	/// Fills the inherited checks and regions with positions measured on a 720x1280 screen.
	/// </summary>
	public class TableLayout : global::HandModels.TableLayout
	{
		/// <summary>
		/// Holds a HomeScreenDetector. ScreenChangeDetector does not read this field.
		/// </summary>
		public CheckBase DealerCheck;

		private Size referenceSize = new Size(720, 1280);

		/// <summary>
		/// Card size in reference pixels, used for both group sizes.
		/// </summary>
		private static Size cardSize = new Size(73, 101);

		public TableLayout()
		{
			DealerCheck = new HomeScreenDetector();
			ActionArea = RelativeRect.FromPixels(316, 1085, 89, 20, referenceSize);
			DealerMarker = new EmptySeatCheck();
			HeroStackMarker = new ScreenCheckBase(423, 1090, referenceSize, ColorHelper.ToSystemDrawingColor("#ffffff"));
			ActiveMarker = new ScreenCheckBase(317, 1101, referenceSize, ColorHelper.ToSystemDrawingColor("#D9C42B"));
			FoldedMarker = new ScreenCheckBase(461, 1141, referenceSize, ColorHelper.ToSystemDrawingColor("#777777"));
			BetAmountRegion = new WhiteCountCheck();
			// BetReader and StackRegion are built from FoldedMarker, so FoldedMarker must be
			// assigned first. Likewise ActionReader needs ActionArea.
			BetReader = new CompositeCheck(FoldedMarker);
			StackRegion = new AreaEmptyCheck(FoldedMarker.Area);
			ActionReader = new WhiteBorderCheck(ActionArea);
			Seats = new CardSlotGroup
			{
				Slots = new List<CardSlot>
				{
					new CardSlot
					{
						// The second slot repeats these rectangles moved 80 reference pixels to
						// the right. Its presence probe starts at x 338 instead of 336 before the
						// shift.
						SuitArea = RelativeRect.FromPixels(291, 1132, 37, 31, referenceSize),
						RankArea = RelativeRect.FromPixels(313, 1182, 41, 40, referenceSize),
						Presence = new NeutralBrightFilter(RelativeRect.FromPixels(336, 1144, 2, 2, referenceSize), 120, 0)
					},
					new CardSlot
					{
						SuitArea = RelativeRect.FromPixels(291, 1132, 37, 31, referenceSize).Translate(80, 0, referenceSize),
						RankArea = RelativeRect.FromPixels(313, 1182, 41, 40, referenceSize).Translate(80, 0, referenceSize),
						Presence = new NeutralBrightFilter(RelativeRect.FromPixels(338, 1144, 2, 2, referenceSize).Translate(80, 0, referenceSize), 120, 0)
					}
				},
				PrimaryArea = RelativeSize.FromPixels(cardSize.Width, cardSize.Height, referenceSize),
				SecondaryArea = RelativeSize.FromPixels(cardSize.Width, cardSize.Height, referenceSize)
			};
			// RowBackgroundCheck reports true when its white-column scan fails.
			TimerMarker = new RowBackgroundCheck();
		}
	}
}
