/*
 * View model for a table cell that shows a statistic entity of type T. SetModel copies a
 * StatCellContent model into bindable properties that raise change notifications, and GetModel
 * writes them back into a model instance passed by the caller. Two model flags are stored negated
 * (DoNotShowVsHeroStatInScopes, DoNotSubstituteByVsHeroStat) and are inverted in both directions.
 * Color ranges and the color filter are built lazily from Model on first read. The clone,
 * clone-and-replace and edit commands pass the current EntityId to MultiEntityCellContentHelper.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using Common;

namespace ZenreVex.PopupHudEditor
{
    public class StatCellContentViewModel<T> : ViewModelBase<StatCellContent<T>>, IHasAlignment, IMultiEntityContainer<T>, IMultiEntityContainer, IMultiEntityCellContent, IHasCloneExecute, IHasCloneAndReplaceExecute, IHasEditExecute, IHasTemplatableFontOptionsViewModel where T : MultiEntity
    {
        /// <summary>
        /// Passed into every font options view model this class creates.
        /// </summary>
        private readonly UndoRedoManager undoRedoManager;

        private string _name;
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        private TemplatableViewModel<FontOptions, FontOptionsViewModel> _fontOptions;
        public TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions
        {
            get => _fontOptions;
            set
            {
                _fontOptions = value;
                RaisePropertyChanged(nameof(FontOptions));
            }
        }

        private ListViewModel<ColorRange, ColorRangeViewModel> _colorRanges;
        public ListViewModel<ColorRange, ColorRangeViewModel> ColorRanges
        {
            get
            {
                if (_colorRanges == null)
                {
                    // Built on first read from the model's list, using an empty list when the
                    // model has none. GetModel turns an empty list back into null.
                    _colorRanges = new ListViewModel<ColorRange, ColorRangeViewModel>(Model.ColorRanges ?? new List<ColorRange>());
                }

                return _colorRanges;
            }
            set
            {
                _colorRanges = value;
                RaisePropertyChanged(nameof(ColorRanges));
            }
        }

        private bool _isColorDependsOnAnotherFilter;
        public bool IsColorDependsOnAnotherFilter
        {
            get => _isColorDependsOnAnotherFilter;
            set
            {
                _isColorDependsOnAnotherFilter = value;
                RaisePropertyChanged(nameof(IsColorDependsOnAnotherFilter));
            }
        }

        private SelectableMultiEntityViewModel<Filter> _filterToGetColor;
        public SelectableMultiEntityViewModel<Filter> FilterToGetColor
        {
            get
            {
                if (_filterToGetColor == null)
                {
                    // Created on first read from the model's ColorRangesDependancyId, whether or
                    // not IsColorDependsOnAnotherFilter is set.
                    _filterToGetColor = new SelectableMultiEntityViewModel<Filter>(Model.ColorRangesDependancyId.FindEntity<Filter>(), true);
                }

                return _filterToGetColor;
            }
            set
            {
                _filterToGetColor = value;
                RaisePropertyChanged(nameof(FilterToGetColor));
            }
        }

        private bool _showVsHeroInScopes;
        public bool ShowVsHeroInScopes
        {
            get => _showVsHeroInScopes;
            set
            {
                _showVsHeroInScopes = value;
                RaisePropertyChanged(nameof(ShowVsHeroInScopes));
            }
        }

        private bool _substituteByVsHero;
        public bool SubstituteByVsHero
        {
            get => _substituteByVsHero;
            set
            {
                _substituteByVsHero = value;
                RaisePropertyChanged(nameof(SubstituteByVsHero));
            }
        }

        private HorizontalAlignment _horizontalAlignment;
        public HorizontalAlignment HorizontalAlignment
        {
            get => _horizontalAlignment;
            set
            {
                _horizontalAlignment = value;
                RaisePropertyChanged(nameof(HorizontalAlignment));
            }
        }

        private VerticalAlignment _verticalAlignment;
        public VerticalAlignment VerticalAlignment
        {
            get => _verticalAlignment;
            set
            {
                _verticalAlignment = value;
                RaisePropertyChanged(nameof(VerticalAlignment));
            }
        }
        
        private bool _isPopupAssigned;
        public bool IsPopupAssigned
        {
            get => _isPopupAssigned;
            set
            {
                _isPopupAssigned = value;
                // Switching the flag on creates the dialog only once, seeded with the model's
                // AssignedPopupId. Switching it off keeps the existing dialog and its id.
                if (value && AssignedPopupDialog == null)
                {
                    AssignedPopupDialog = new AssignedPopupDialogViewModel(Model.AssignedPopupId);
                }
                RaisePropertyChanged(nameof(IsPopupAssigned));

            }
        }

        private AssignedPopupDialogViewModel _assignedPopupDialog;
        public AssignedPopupDialogViewModel AssignedPopupDialog
        {
            get => _assignedPopupDialog;
            set
            {
                _assignedPopupDialog = value;
                RaisePropertyChanged(nameof(AssignedPopupDialog));
            }
        }

        private int _entityId;
        public int EntityId
        {
            get => _entityId;
            set
            {
                _entityId = value;
                RaisePropertyChanged(nameof(EntityId));
            }
        }

        public StatCellContentViewModel(StatCellContent<T> model, UndoRedoManager undoRedoManager, object parent)
            : base(model, parent: parent)
        {
            this.undoRedoManager = undoRedoManager;
            // Runs after undoRedoManager is stored, because the font options view model built in
            // SetModel receives it.
            SetModel(model);
        }

        public override void SetModel(StatCellContent<T> model)
        {
            // Name falls back to "not found" when the id resolves to no entity.
            Name = (model.EntityId.FindEntity<T>() as MultiEntity)?.Name ?? "not found";
            EntityId = model.EntityId;
            
            // If building from the model's font options throws InvalidOperationException, default
            // font options are used instead.
            try
            {
                FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(model?.TemplatableFontOptions
                                                                                          ?? new Templatable<FontOptions>(Common.FontOptions.Default),
                                                                          m => new FontOptionsViewModel(m),
                                                                          undoRedoManager);
            }
            catch (InvalidOperationException)
            {
                FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(new Templatable<FontOptions>(Common.FontOptions.Default),
                                                                                          m => new FontOptionsViewModel(m),
                                                                                          undoRedoManager);
            }

            // This only ever sets the flag; a later SetModel with an invalid id leaves an earlier
            // true value in place.
            if (model.ColorRangesDependancyId.IsValidEntityId<Filter>())
            {
                IsColorDependsOnAnotherFilter = true;
            }

            ShowVsHeroInScopes               = !model.DoNotShowVsHeroStatInScopes;
            SubstituteByVsHero               = !model.DoNotSubstituteByVsHeroStat;
            HorizontalAlignment              = model.HorizontalAlignment;
            VerticalAlignment                = model.VerticalAlignment;
            IsPopupAssigned                  = model.IsPopupAssigned;
        }

        public override StatCellContent<T> GetModel(StatCellContent<T> model)
        {
            model.EntityId                     = EntityId;
            // Model.ColorRanges is only used when ColorRanges is null. Because the getter creates
            // the list lazily, the list view model's contents normally win.
            model.ColorRanges                  = ColorRanges?.GetModel() ?? Model.ColorRanges;

            // An empty list is stored as null, so "no ranges" has a single form in the model.
            if (model.ColorRanges != null && model.ColorRanges.Count == 0)
            {
                model.ColorRanges = null;
            }

            model.DoNotShowVsHeroStatInScopes  = !ShowVsHeroInScopes;
            model.DoNotSubstituteByVsHeroStat  = !SubstituteByVsHero;
            model.HorizontalAlignment          = HorizontalAlignment;
            model.VerticalAlignment            = VerticalAlignment;
            // The id is 0 unless the flag is on and a filter model with an id is available.
            model.ColorRangesDependancyId      = IsColorDependsOnAnotherFilter
                                                     ? FilterToGetColor?.GetModel()?.Id ?? 0
                                                     : 0;
            // A popup counts as assigned only if it has a nonzero id. For example, a true flag
            // with dialog id 0 writes false, and the AssignedPopupId already in the passed model
            // is left as it was.
            model.IsPopupAssigned              = IsPopupAssigned && (AssignedPopupDialog?.AssigenPopupId ?? 0) != 0;
            if (model.IsPopupAssigned)
            {
                model.AssignedPopupId = AssignedPopupDialog?.AssigenPopupId ?? 0;
            }
            // Font options are written through GetModelOrNull, so the result may be null.
            model.TemplatableFontOptions       = FontOptions.GetModelOrNull();

            return model;
        }

        public object CloneExecute()
        {
            // Returns the clone without changing which entity this cell shows.
            return new MultiEntityCellContentHelper<T>().CloneExecute(EntityId);
        }

        public object CloneAndReplaceExecute()
        {
            // Points the cell at the cloned entity. If the clone is null, the cell is unchanged
            // and null is returned.
            T entity = new MultiEntityCellContentHelper<T>().CloneExecute(EntityId);
            if (entity != null)
            {
                EntityId = entity.Id;
                Name     = entity.Name;
            }

            return entity;
        }

        public void EditExecute()
        {
            new MultiEntityCellContentHelper<T>().EditExecute(EntityId);
        }
    }
}
