using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.FilterEditor;
using ZenreVex.Model;
using ZenreVex.Poker;
using Streets = dalbeRel.Streets;

namespace ZenreVex.Tests
{
    public class FilterEditorTests
    {
        [Fact]
        public void TheActionsTabGivesBackTheFiltersActionsAndDropsEmptyStreets()
        {
            var filter = new Filter();
            filter.Streets.Add(new StreetFilterOptions(Streets.Preflop, new List<ActionInFilter>
            {
                new ActionInFilter(ActionTypes.Raise, true, new Dictionary<ActionParameters, double> { { ActionParameters.IsFirstRaiseOnStreet, 1 } })
            }));

            var tab = new FilterActionTabViewModel(filter, new UndoRedoManager());
            var saved = tab.GetModel(new Filter());

            var street = Assert.Single(saved.Streets);
            Assert.Equal(Streets.Preflop, street.Street);
            var action = Assert.Single(Assert.Single(street.ActionRows).Actions);
            Assert.Equal(ActionTypes.Raise, action.Type);
            Assert.True(action.IsPlayersAction);
            Assert.True(action.Pars.ContainsKey(ActionParameters.IsFirstRaiseOnStreet));
        }

        [Fact]
        public void AnActionAddedOnAStreetIsSavedAndUndoTakesItBack()
        {
            var tab = new FilterActionTabViewModel(new Filter(), new UndoRedoManager());
            var flop = tab.Streets.Single(s => s.Street == Streets.Flop);

            flop.ActionRows.Last().AddNewActionCommand.Execute(FilterActionTypes.VillainBets);

            var action = Assert.Single(Assert.Single(tab.GetModel(new Filter()).Streets).ActionRows.Single().Actions);
            Assert.Equal(ActionTypes.Bet, action.Type);
            Assert.False(action.IsPlayersAction);
            Assert.Equal(2, flop.ActionRows.Count);

            tab.UndoRedoManager.Undo();

            Assert.Empty(tab.GetModel(new Filter()).Streets);
        }

        [Fact]
        public void ANewBetSizingOptionGetsTheNextFreeShortId()
        {
            var options = new BetSizingListViewModel(new List<BetSizingOption>
            {
                new BetSizingOption { IdShort = 1 },
                new BetSizingOption { IdShort = 4 }
            }, new UndoRedoManager());

            options.AddNewItemCommand.Execute(null);

            Assert.Equal(new[] { 1, 4, 5 }, options.GetModel().Select(o => o.IdShort));
        }
    }
}
