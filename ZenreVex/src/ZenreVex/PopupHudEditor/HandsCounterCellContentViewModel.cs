/*
 * Edits a hands counter cell, which shows a count tied to one filter. SetModel loads the filter
 * id, the filter's name, both alignments and the font options into bindable properties, and
 * GetModel writes them back. The clone and edit actions go through MultiEntityCellContentHelper
 * for filters. FilterId and EntityId are one value seen through two interfaces.
 */
using Common;
using ZenreVex.Model;
using System.Windows;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.PopupHudEditor
{
    public class HandsCounterCellContentViewModel : ViewModelBase<HandsCounterCellContent>, IFilterContainer,
                                                    IMultiEntityCellContent, IMultiEntityContainer<Filter>,
                                                    IHasTemplatableFontOptionsViewModel, IHasAlignment
    {
        private UndoRedoManager _UndoRedoManager;

        public UndoRedoManager UndoRedoManager
        {
            get => _UndoRedoManager;
            // Replacing the manager later does not reach the FontOptions view model, which was
            // already built with the old one.
            set => _UndoRedoManager = value;
        }

        public HandsCounterCellContentViewModel(HandsCounterCellContent model, UndoRedoManager undoRedoManager, object parent = null)
            : base(model, false, parent)
        {
            // The base is told not to set the model so that the undo manager is stored first;
            // SetModel hands it to the font options view model, which would otherwise get null.
            UndoRedoManager = undoRedoManager;
            SetModel(model);
        }

        public override void SetModel(HandsCounterCellContent model)
        {
            // A filter id that matches no filter shows "not found" instead of failing.
            Name = model.FilterId.GetFilter()?.Name ?? "not found";
            EntityId = model.FilterId;
            VerticalAlignment = model.VerticalAlignment;
            HorizontalAlignment = model.HorizontalAlignment;
            // Font options that are missing or not valid are replaced by a templatable wrapping
            // FontOptions.Default, so the editor always has options to bind.
            FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(model?.TemplatableFontOptions?.IsValid() == true ? model.TemplatableFontOptions : new Templatable<FontOptions>(Common.FontOptions.Default), h => new FontOptionsViewModel(h), UndoRedoManager, null);
        }

        public override HandsCounterCellContent GetModel(HandsCounterCellContent model)
        {
            model.FilterId = FilterId;
            model.HorizontalAlignment = HorizontalAlignment;
            model.VerticalAlignment = VerticalAlignment;
            // GetModelOrNull may leave the model's font options null.
            model.TemplatableFontOptions = FontOptions.GetModelOrNull();
            return model;
        }

        public int FilterId
        {
            get => EntityId;
            set => EntityId = value;
        }

        public object CloneExecute()
        {
            return new MultiEntityCellContentHelper<Filter>().CloneExecute(EntityId);
        }

        public object CloneAndReplaceExecute()
        {
            // The cell switches to the clone and takes its name, so it shows the copy straight
            // away.
            var filter = new MultiEntityCellContentHelper<Filter>().CloneExecute(EntityId);
            if (filter != null)
            {
                EntityId = filter.Id;
                Name = filter.Name;
            }
            return filter;
        }

        public void EditExecute()
        {
            new MultiEntityCellContentHelper<Filter>().EditExecute(EntityId);
        }

        #region IMultiEntityCellContent

        /// <summary>
        /// Auto-property: setting EntityId or FilterId raises no change notification, unlike Name
        /// and the alignments.
        /// </summary>
        public int EntityId { get; set; }

        #endregion

        #region PropertiesRegion...

        private string _Name;
        public string Name
        {
            get => _Name;
            set { _Name = value; RaisePropertyChanged(); }
        }

        private VerticalAlignment _VerticalAlignment;
        public VerticalAlignment VerticalAlignment
        {
            get => _VerticalAlignment;
            set { _VerticalAlignment = value; RaisePropertyChanged(); }
        }

        private HorizontalAlignment _HorizontalAlignment;
        public HorizontalAlignment HorizontalAlignment
        {
            get => _HorizontalAlignment;
            set { _HorizontalAlignment = value; RaisePropertyChanged(); }
        }

        private TemplatableViewModel<FontOptions, FontOptionsViewModel> _FontOptions;
        public TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions
        {
            get => _FontOptions;
            set { _FontOptions = value; RaisePropertyChanged(); }
        }

        #endregion

    }
}
