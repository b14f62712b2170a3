/*
 * View model for a nickname cell that extends the text cell with a maximum length picked from a
 * list. The model keeps the length as a nullable int, which SetModel and GetModel map to and from
 * the non-null MaxLength here.
 */
using System.Collections.Generic;
using Common.Helpers;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class NicknameCellContentViewModel : TextCellContentViewModel
    {
        public override void SetModel(TextCellContent model)
        {
            base.SetModel(model);
            // The cast requires the model to be a NicknameCellContent; a null length reads as 0.
            MaxLength = ((NicknameCellContent)model).MaxLength.GetValueOrDefault();
        }

        public override TextCellContent GetModel(TextCellContent model)
        {
            // After the base fields are written, a MaxLength of 0 goes back as null, so a round
            // trip keeps an unset length unset.
            base.GetModel(model);
            ((NicknameCellContent)model).MaxLength = MaxLength == 0 ? (int?)null : MaxLength;
            return model;
        }

        public NicknameCellContentViewModel(NicknameCellContent model, UndoRedoManager undoRedoManager, object parent, bool setModel = true) : base(model, undoRedoManager, parent, setModel)
        {
            AvailableLengths = ListFactory.CreateIntList(0, 15);
        }

        private List<int> _availableLengths;

        public List<int> AvailableLengths
        {
            get { return _availableLengths; }
            set { _availableLengths = value; }
        }

        private int _maxLength;

        public int MaxLength
        {
            get { return _maxLength; }
            set
            {
                _maxLength = value;
                RaisePropertyChanged("MaxLength");
            }
        }
    }
}
