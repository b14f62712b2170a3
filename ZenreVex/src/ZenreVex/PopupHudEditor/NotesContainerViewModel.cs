/*
 * Wraps a NotesContainer model and exposes its group title as the bindable NotesGroup. SetModel
 * copies the title in, and GetModel writes it back into the model passed in and returns that same
 * model.
 */
using Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class NotesContainerViewModel : ViewModelBase<NotesContainer>
    {
        private string notesGroup;

        public NotesContainerViewModel(NotesContainer model, object parent) : base(model, true, parent)
        {
        }

        public override void SetModel(NotesContainer model)
        {
            this.NotesGroup = model.NoteGroupTitle;
        }

        public override NotesContainer GetModel(NotesContainer model)
        {
            model.NoteGroupTitle = this.NotesGroup;
            return model;
        }

        public string NotesGroup {
            get => this.notesGroup;
            set {
                this.notesGroup = value;
                this.RaisePropertyChanged("NotesGroup");
            }
        }
    }
}
