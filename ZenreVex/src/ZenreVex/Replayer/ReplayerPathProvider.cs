/*
 * Holds static path pieces for replayer themes, joined as ThemesDir + a profile's RootDir + one
 * relative piece; every relative piece starts with a backslash except ChipFileName, which callers
 * join with an added separator.
 */
using ZenreVex.Config;

namespace ZenreVex.Replayer
{
	public class ReplayerPathProvider
	{
		public static string ThemesDir = Directories.Config + "\\Replayer\\Themes";

		public static string BackgroundRelativePath = "\\Background.png";
		public static string TableRelativePath = "\\Table.png";
		public static string TableForegroundRelativePath = "\\TableForeground.png";

		public static string PlayerSeatRelativePath = "\\Seat.png";

		public static string BorderRelativePath = "\\border.png";
		public static string ChipsRelativeDir = "\\chips";
		public static string ReplayerProfileRelativePath = "\\ReplayerProfile.cg";
		public static string ChipFileName = "d.png";
	}
}
