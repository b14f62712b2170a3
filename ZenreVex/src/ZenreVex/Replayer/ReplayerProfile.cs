/*
 * Describes one replayer theme: layout numbers, fonts, colours and per-seat positions go to JSON,
 * while images and chips are loaded lazily from the folder ThemesDir + RootDir. RootDir is not
 * serialized, so it has to be set after loading and before any image or chip getter is read. Each
 * image getter caches its first successful load. GetSeatData finds seat positions for a table size
 * and can fall back to a larger layout. Default builds one shared six-seat profile the first time
 * it is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Common;
using ZenreVex.Common;
using ZenreVex.Replayer.Chips;
using Newtonsoft.Json;

namespace ZenreVex.Replayer
{
	public class ReplayerProfile
	{
		/// <summary>
		/// Appended directly after ThemesDir, so it needs its own leading backslash, as in
		/// Default's "\\Nova [PS]".
		/// </summary>
		private string rootDir;

		[JsonIgnore]
		public string RootDir
		{
			get => rootDir;
			set => rootDir = value;
		}

		public int MaxChipHeapsInPot = 5;
		public int MaxChipHeapsInBet = 3;
		public int MaxChipsInHeap = 5;

		private BitmapImage backgroundBitmapSource;

		[System.Xml.Serialization.XmlIgnore]
		[JsonIgnore]
		public BitmapImage BackgroundBitmapSource
		{
			get
			{
				// If the file is missing, the field stays null and null is returned, so the file
				// check runs again on every later read until the image loads.
				if (backgroundBitmapSource == null)
				{
					string tablebitmappath = null;
					if (File.Exists(tablebitmappath = ReplayerPathProvider.ThemesDir + this.RootDir + ReplayerPathProvider.BackgroundRelativePath))
					{
						backgroundBitmapSource = new BitmapImage(new Uri(tablebitmappath, UriKind.Absolute));
					}
				}
				return backgroundBitmapSource;
			}
		}

		private BitmapImage tableBitmapSource;

		[JsonIgnore]
		[System.Xml.Serialization.XmlIgnore]
		public BitmapImage TableBitmapSource
		{
			get
			{
				if (tableBitmapSource == null)
				{
					string tablebitmappath = null;
					if (File.Exists(tablebitmappath = ReplayerPathProvider.ThemesDir + this.RootDir + ReplayerPathProvider.TableRelativePath))
					{
						tableBitmapSource = new BitmapImage(new Uri(tablebitmappath, UriKind.Absolute));
					}
				}
				return tableBitmapSource;
			}
		}

		[JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
		public double SeatWidth = 0;

		[JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
		public double SeatHeight = 0;

		[JsonConverter(typeof(RoundedPointJsonConverter), 3)]
		public Point BoardTopLeftCorner;

		[JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
		public double BoardCardWidth;

		[JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
		public double HiddenHoldemCardWidth;

		[JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
		public double VisibleHoldemCardWidth;

		[JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
		public double PotFotSize;

		[JsonConverter(typeof(RoundedPointJsonConverter), 3)]
		public Point PotTopLeftCorner;

		[JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
		public double StacksizeFontSize;

		public string StacksizeForeground;

		[JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
		public double NicknameFontSize;

		public string NicknameForeground;

		[JsonConverter(typeof(RoundedPointJsonConverter), 3)]
		public Point PotChipsStartPoint;

		[System.Xml.Serialization.XmlIgnore]
		private BitmapImage seatBitmapSource;

		[JsonIgnore]
		[System.Xml.Serialization.XmlIgnore]
		public BitmapImage SeatBitmapSource
		{
			get
			{
				if (this.seatBitmapSource == null)
				{
					string tablebitmappath = null;
					if (File.Exists(tablebitmappath = ReplayerPathProvider.ThemesDir + this.RootDir + ReplayerPathProvider.PlayerSeatRelativePath))
					{
						this.seatBitmapSource = new BitmapImage(new Uri(tablebitmappath, UriKind.Absolute));
					}
				}
				return this.seatBitmapSource;
			}
		}

		[JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
		public double ChipWidth;

		/// <summary>
		/// The first read scans the chips folder; assigning null makes the next read scan it again.
		/// </summary>
		[JsonIgnore]
		[System.Xml.Serialization.XmlIgnore]
		public List<ReplayerChip> Chips
		{
			get
			{
				if (chips == null)
				{
					chips = LoadChips();
				}

				return chips;
			}
			set => chips = value;
		}

		[JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
		public double ReplayerWidthToHeight;

		private List<ReplayerChip> chips;

		private BitmapImage dealerChipBitmap;

		[JsonIgnore]
		public BitmapImage DealerChipBitmap
		{
			get
			{
				if (this.dealerChipBitmap == null)
				{
					// No File.Exists check is made here, unlike the other image getters, and the
					// path goes into Uri without UriKind.
					this.dealerChipBitmap = new BitmapImage(new Uri(ReplayerPathProvider.ThemesDir + this.RootDir + ReplayerPathProvider.ChipsRelativeDir + "\\" + ReplayerPathProvider.ChipFileName));
				}

				return this.dealerChipBitmap;
			}
		}

		private string deckBackground;

		public string DeckBackground
		{
			get => deckBackground;
			set => deckBackground = value;
		}

		[JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
		public double ColorMarkerWidth;

		/// <summary>
		/// Returns an empty ReplayerSeatPositionData instead of null when no layout fits, so
		/// callers always get an object.
		/// </summary>
		public ReplayerSeatPositionData GetSeatData(int seatNmb, int tableSize)
		{
			var seatdata = SeatDatas.FirstOrDefault(h => h.SeatIndex == seatNmb && h.TableSize == tableSize);
			if (seatdata == null)
			{
				//get the nearest tableSize among larger tableSizes
				if (SeatDatas.Any(h => h.TableSize == tableSize))
				{
					return new ReplayerSeatPositionData();
				}

				// Only sizes >= tableSize are used, and tableSize + |size - tableSize| is then
				// just the size, so the smallest larger size wins. With Default (only 6-seat
				// data), a request for tableSize 4 gives 6.
				var nearestTableSize = SeatDatas.Where(h => h.TableSize >= tableSize).MinOrDefault(h => tableSize + Math.Abs(h.TableSize - tableSize));
				// A result of 0 counts as no larger layout, e.g. tableSize 9 against Default's
				// 6-seat data.
				if (nearestTableSize == 0)
				{
					return new ReplayerSeatPositionData();
				}

				// The larger layout may still lack this seat index, e.g. seat 7 against a six-seat
				// layout.
				seatdata = SeatDatas.FirstOrDefault(h => h.TableSize == nearestTableSize && h.SeatIndex == seatNmb);
				if (seatdata == null)
				{
					return new ReplayerSeatPositionData();
				}
			}

			return seatdata;
		}

		/// <summary>
		/// One shared, mutable instance, so a change made through it is seen by every later reader
		/// of Default.
		/// </summary>
		public static ReplayerProfile Default
		{
			get
			{
				if (defaultProfile == null)
				{
					defaultProfile = new ReplayerProfile
					{
						RootDir = "\\Nova [PS]",
						SeatWidth = 0,
						SeatHeight = 0,
						BoardCardWidth = 0.05973715651135006,
						PotTopLeftCorner = new Point(0.44922341696535245, 0.3333333333333333),
						BoardTopLeftCorner = new Point(0.34169653524492233, 0.3899782135076253),
						PotChipsStartPoint = new Point(0.4444444444444444, 0.5882352941176471),
						StacksizeFontSize = 16,
						NicknameFontSize = 16,
						StacksizeForeground = "#D0ECCA",
						DeckBackground = "Gray",
						ChipWidth = 0.5789473684210527,
						PotFotSize = 16,
						ReplayerWidthToHeight = 1.8191721132897603,
						SeatDatas = new List<ReplayerSeatPositionData>
						{
							new ReplayerSeatPositionData(6, 0, false, 835, 459, 335, 35, 367, 9, 414, 9, 502, 9, 548, 9, 389, 120, 343, 99, 46, 46),
							new ReplayerSeatPositionData(6, 1, true, 835, 459, 651, 105, 681, 78, 728, 78, 681, 27, 728, 27, 598, 153, 647, 166, 46, 46),
							new ReplayerSeatPositionData(6, 2, true, 835, 459, 651, 286, 681, 260, 728, 260, 681, 208, 728, 208, 616, 288, 670, 264, 46, 46),
							new ReplayerSeatPositionData(6, 3, true, 835, 459, 336, 387, 366, 361, 413, 361, 263, 361, 310, 361, 367, 350, 458, 335, 46, 46),
							new ReplayerSeatPositionData(6, 4, false, 835, 459, 23, 286, 54, 260, 101, 260, 54, 208, 101, 208, 180, 289, 217, 296, 46, 46),
							new ReplayerSeatPositionData(6, 5, false, 835, 459, 23, 105, 54, 78, 101, 78, 54, 27, 101, 27, 194, 152, 162, 173, 46, 46),
						}
					};
				}
				return defaultProfile;
			}
		}

		private static ReplayerProfile defaultProfile;

		public List<ReplayerSeatPositionData> SeatDatas = new List<ReplayerSeatPositionData>();

		/// <summary>
		/// Builds a new list on every call and does not store it in the cached chips field.
		/// </summary>
		public List<ReplayerChip> LoadChips()
		{
			var chips = new List<ReplayerChip>();
			// Directory.GetFiles throws if the chips folder is missing, so this theme folder must
			// exist.
			foreach (string path in Directory.GetFiles(ReplayerPathProvider.ThemesDir + this.RootDir + ReplayerPathProvider.ChipsRelativeDir, "*.png"))
			{
				// Files whose trimmed name is not a number are skipped, such as the dealer chip
				// "d.png". Invariant culture makes a name like "0.5" parse the same in every
				// locale.
				if (double.TryParse(new FileInfo(path).Name.Remove(".png"), NumberStyles.Number, CultureInfo.InvariantCulture, out var chipSize))
				{
					chips.Add(new ReplayerChip
					{
						Value = chipSize,
						FileName = path
					});
				}
			}
			// Sorting by the negated value puts the largest chip first, e.g. 100, 25, 5, 1.
			chips.SortBy(h => -h.Value);
			return chips;
		}
	}
}
