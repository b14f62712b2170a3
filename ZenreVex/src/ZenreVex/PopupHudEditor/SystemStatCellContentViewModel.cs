using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A cell showing a value the program computes itself (stack sizes …): its font and alignment.
    /// Derived view models name the value.
    /// </summary>
    public abstract class SystemStatCellContentViewModel : ViewModelBase<SystemStatCellContent>, IHasTemplatableFontOptionsViewModel, IHasAlignment
    {
        private VerticalAlignment verticalAlignment;
        private HorizontalAlignment horizontalAlignment;
        private TemplatableViewModel<FontOptions, FontOptionsViewModel> fontOptions;

        /// <summary>
        /// The base is told not to set the model, because SetModel needs UndoRedoManager.
        /// </summary>
        protected SystemStatCellContentViewModel(SystemStatCellContent model, UndoRedoManager undoRedoManager, object parent = null, bool setModel = true)
            : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            if (setModel)
                SetModel(model);
        }

        public UndoRedoManager UndoRedoManager { get; set; }

        public abstract string Name { get; }

        public VerticalAlignment VerticalAlignment { get => verticalAlignment; set { verticalAlignment = value; RaisePropertyChanged(); } }

        public HorizontalAlignment HorizontalAlignment { get => horizontalAlignment; set { horizontalAlignment = value; RaisePropertyChanged(); } }

        public TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions { get => fontOptions; set { fontOptions = value; RaisePropertyChanged(); } }

        public override void SetModel(SystemStatCellContent model)
        {
            base.SetModel(model);
            VerticalAlignment = model.VerticalAlignment;
            HorizontalAlignment = model.HorizontalAlignment;
            FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(model.TemplatableFontOptions?.IsValid() == true ? model.TemplatableFontOptions : new Templatable<FontOptions>(Common.FontOptions.Default), h => new FontOptionsViewModel(h), UndoRedoManager, null);
        }

        public override SystemStatCellContent GetModel(SystemStatCellContent model)
        {
            model.HorizontalAlignment = HorizontalAlignment;
            model.VerticalAlignment = VerticalAlignment;
            model.TemplatableFontOptions = FontOptions.GetModelOrNull();
            return model;
        }
    }
}
