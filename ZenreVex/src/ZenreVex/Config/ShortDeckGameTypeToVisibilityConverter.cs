/*
 * Binding converter that returns Visible for the ShortDeck game and Collapsed for any other game.
 */
namespace ZenreVex.Config
{
	using System.Globalization;
	using System.Windows;

	using global::Common;

	public class ShortDeckGameTypeToVisibilityConverter : MarkupConverter
	{
		public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			if (value is dalbeRel.PokerGames)
			{
				var game = (dalbeRel.PokerGames)value;
				return game == dalbeRel.PokerGames.ShortDeck ? Visibility.Visible : Visibility.Collapsed;
			}

			// Values that are not PokerGames are returned unchanged.
			return value;
		}
	}
}
