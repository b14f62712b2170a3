/*
 * Edits the list of game type profiles through a list view model. SetModel wraps the model's
 * profiles in a new list view model with its own undo/redo manager. GetModel writes the edited
 * list back and drops any profile whose GameTypesRange equals an earlier one's. GameTypes raises a
 * change notification so bindings pick up a replaced list.
 */
using ZenreVex.Common;
using Common;
using ZenreVex.Model;
using System.Collections.Generic;

namespace ZenreVex.Config
{
    public class ConfigGameTypesViewModel : ConfigViewModelBase<ConfigGameTypes>
    {
        private ListViewModel<GameTypeProfile, GameTypeProfileViewModel> _gameTypes;

        public ConfigGameTypesViewModel(ConfigGameTypes model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(ConfigGameTypes model)
        {
            // Each call builds a new undo/redo manager, so undo history starts over whenever the
            // model is reloaded.
            GameTypes = new GameTypesListViewModel(model.GameTypeProfiles, new ZenreVex.Common.UndoRedo.Zenmenia.UndoRedoManager());
        }

        public override ConfigGameTypes GetModel(ConfigGameTypes model)
        {
            // Later profiles with an equal GameTypesRange are first collected and then removed
            // after both loops, so the list is not changed while it is being indexed. For example,
            // ranges [A, B, A] keep the first A and B, and the third entry is dropped.
            model.GameTypeProfiles = GameTypes.GetModel();
            List<GameTypeProfile> toRemove = new List<GameTypeProfile>();
            for (int i = 0; i < model.GameTypeProfiles.Count; i++)
            {
                GameTypeProfile gtp = model.GameTypeProfiles[i];
                for (int j = i + 1; j < model.GameTypeProfiles.Count; j++)
                    if (model.GameTypeProfiles[j].GameTypesRange.Equals(gtp.GameTypesRange))
                        toRemove.Add(model.GameTypeProfiles[j]);
            }
            toRemove.ForEach(t => model.GameTypeProfiles.Remove(t));
            return model;
        }

        public ListViewModel<GameTypeProfile, GameTypeProfileViewModel> GameTypes
        {
            get { return _gameTypes; }
            set
            {
                _gameTypes = value;
                RaisePropertyChanged("GameTypes");
            }
        }
    }
}
