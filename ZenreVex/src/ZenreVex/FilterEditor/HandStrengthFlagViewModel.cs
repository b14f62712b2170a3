/*
 * Holds one titled hand-strength flag whose selection can be undone. Changing IsSelected to a new
 * value fires IsSelectedChanged and, when an UndoRedoManager was given, pushes an operation that
 * sets the opposite value. PropertyChanged is raised on every assignment.
 */
using System;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Описывает поведение отдельного флага описывающего силу руки
    /// </summary>
    public class HandStrengthFlagViewModel : global::Common.ObservableObject
    {
        /// <summary>
        /// Undo redo manager
        /// </summary>
        private readonly UndoRedoManager undoRedoManager;

        /// <summary>
        /// Конструктор
        /// </summary>
        public HandStrengthFlagViewModel(bool isSelected, string title, UndoRedoManager undoRedoManager)
        {
            this.Title = title;
            // IsSelected is assigned before undoRedoManager, so the initial value is not pushed as
            // an undoable step.
            this.IsSelected = isSelected;
            this.undoRedoManager = undoRedoManager;
        }

        /// <summary>
        /// Событие, изменения значения "выбран или нет"
        /// </summary>
        public event Action<HandStrengthFlagViewModel> IsSelectedChanged = delegate { };

        /// <summary>
        /// Уникальное название
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
            }
        }
        private string title;

        /// <summary>
        /// Выбрана ли модель
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                var old = this.isSelected;
                this.isSelected = value;
                if (old != this.isSelected)
                {
                    IsSelectedChanged(this);
                    if (this.undoRedoManager != null)
                    {
                        // Pushed only on a real change, so !value equals the previous value and
                        // running the operation restores it.
                        this.undoRedoManager.Push(new UndoRedoOperation<HandStrengthFlagViewModel>((h) => { h.IsSelected = !value; }), this, "");
                    }
                }
                RaisePropertyChanged("IsSelected");
            }
        }
        private bool isSelected;
    }
}
