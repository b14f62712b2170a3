/*
 * Computes left margins that line hand-strength cells and operators up by card nesting depth, and
 * turns a hit test result into a hand view. Both padding converters use one formula: the deepest
 * tree level minus the owning card's level, times IndentPerTreeLevel. Inside an expression panel
 * the deepest level is the panel's MaxCardsTreeLevel. Without a panel it is read from the root
 * card's cards, and any other case gets zero padding.
 */
using System;
using System.Globalization;
using System.Windows;
using Common;

namespace ZenreVex.FilterEditor
{
    public class HandStrengthCardCellPaddingConverter : MarkupConverter
    {
        public double IndentPerTreeLevel { get; set; } = 5;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var cell = (HandStrengthCardCellViewModel) value;
            var panel = cell.FindRootParent<HandStrengthExpressionPanelViewModel>();

            if (panel != null && cell.ParentCard != null)
            {
                // Example: MaxCardsTreeLevel 3, parent card level 1 and indent 5 give (3 - 1) * 5
                // = 10; a card at the deepest level gets 0.
                return new Thickness((panel.MaxCardsTreeLevel - cell.ParentCard.TreeLevel) * IndentPerTreeLevel, 0, 0, 0);
            }

            // Used when there is no panel: the deepest level is taken from all cards under the
            // root card instead.
            if (cell.ParentCard != null && panel == null && cell.FindRootParent<HandStrengthCardViewModel>() != null)
            {
                return new Thickness((cell.FindRootParent<HandStrengthCardViewModel>().GetAllCards().MaxOrDefault(h => h.TreeLevel) - cell.ParentCard.TreeLevel) * IndentPerTreeLevel, 0, 0, 0);
            }

            return new Thickness();
        }
    }

    public class HandStrengthOperatorPaddingConverter : MarkupConverter
    {
        public double IndentPerTreeLevel { get; set; } = 5;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var card = (HandStrengthCardOperatorViewModel) value;
            var panel = card.FindRootParent<HandStrengthExpressionPanelViewModel>();
            // Unlike the cell converter, the owning card is found by walking up the parents rather
            // than through a ParentCard property.
            var parentCard = card.FindParent<HandStrengthCardViewModel>();

            if (panel != null && parentCard != null)
            {
                return new Thickness((panel.MaxCardsTreeLevel - parentCard.TreeLevel) * IndentPerTreeLevel, 0, 0, 0);
            }

            if (parentCard != null && panel == null && card.FindRootParent<HandStrengthCardViewModel>() != null)
            {
                return new Thickness((card.FindRootParent<HandStrengthCardViewModel>().GetAllCards().MaxOrDefault(h => h.TreeLevel) - parentCard.TreeLevel) * IndentPerTreeLevel, 0, 0, 0);
            }

            return new Thickness();
        }
    }

    public class HandHitedTestToHandViewConverter :MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var hand = (HandHitedTest) value;

            // Builds a new view on every conversion from the tested hand and its HitedPlayer.
            return new DataView.HandView(DataView.HandViewProps.Create(hand.Hand).Player(hand.HitedPlayer).Build());
        }
    }
}
