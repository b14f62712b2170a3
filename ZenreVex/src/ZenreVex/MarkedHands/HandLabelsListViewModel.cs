/*
 * Editable list of hand labels; its only addition is how a new label gets its id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Common;
using ZenreVex.DataView;

namespace ZenreVex.MarkedHands
{
    public class HandLabelsListViewModel : ListViewModel<HandLabel, EditableHandLabelViewModel>
    {
        public HandLabelsListViewModel(List<HandLabel> model, UndoRedoManager undoRedoManager = null, Func<HandLabel, EditableHandLabelViewModel> createViewModelContructor = null) : base(model, undoRedoManager, createViewModelContructor)
        {

        }
        

        public override HandLabel CreateNewItemModel()
        {
            // Ids from the list being edited and from the saved config are merged before
            // generating. A label deleted in the editor but still saved, and still looked up by id
            // from hands, is therefore counted too.
            return new HandLabel
            {
                Id = IdHelper.GenerateUniqueShortId(
                    Items.Select(h => h.Model.Id)
                        .Union(ConfigHandLabels.I.GetAllLabels().Select(h => h.Id))
                        .ToList())
            };
        }
    }
}
