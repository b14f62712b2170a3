/*
 * Wraps a list of GameTypeProfile models as GameTypeProfileViewModel items and passes itself as
 * each item's parent. New items come from ConfigGameTypes.I.NewGameTypeOptionUniqueId, so every
 * item is created through the shared game-type configuration singleton.
 */
using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    public class GameTypesListViewModel : ListViewModel<GameTypeProfile, GameTypeProfileViewModel>
    {
        public GameTypesListViewModel(List<GameTypeProfile> model, UndoRedoManager undoRedoManager = null)
            : base(model, undoRedoManager)
        {}

        public override GameTypeProfileViewModel CreateViewModelInstance(GameTypeProfile model)
        {
            return new GameTypeProfileViewModel(model, true, this);
        }

        public override GameTypeProfile CreateNewItemModel()
        {
            return ConfigGameTypes.I.NewGameTypeOptionUniqueId();
        }
    }
}
