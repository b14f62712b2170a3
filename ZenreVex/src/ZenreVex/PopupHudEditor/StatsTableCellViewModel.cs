/*
 * View model for one cell of a popup HUD stats table. SetModel loads a StatsTableCell into
 * bindable properties, and GetModel writes them back into a model the caller supplies. Most public
 * edit methods push an inverse step on the shared UndoRedoManager and then apply the change.
 * Focus, selection and highlight setters raise events and keep the display-options marker and
 * selection border in step. Drag and drop replaces the cell content with a dropped filter, badge
 * or expression stat, or copies another cell with the same spans. The alignment dialog and display
 * options view models are only built on first access of their properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Model;
using ZenreVex.Common;
using Common;
using static ZenreVex.Common.MultyEntityExtensions;
using ZenreVex.Common.UndoRedo.Zenmenia;
using static Common.RectExtensions;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Acts as a focus and selection target, a drag source that can carry itself and its filter,
    /// and a drop target for filters, badges, expression stats and other cells.
    /// </summary>
    public class StatsTableCellViewModel : ViewModelBase<StatsTableCell>, IFocusable<StatsTableCellViewModel>, IDropReceiver<Filter>, IDropReceiver<Badge>, IDropReceiver<ExpressionStat>, IHasDisplayOptionsViewModel, ISelectable<StatsTableCellViewModel>, IMultipleDragSource, IDropReceiver<StatsTableCellViewModel>, IHasIsDisplayOptionsHidden
    {
        /// <summary>
        /// Handed to every child view model this cell builds (content, background, border), so
        /// their edits land in the same undo history.
        /// </summary>
        [CompareIgnore]
        public UndoRedoManager UndoRedoManager;

        public event Action<StatsTableCellViewModel> GotFocus;
        public event Action<StatsTableCellViewModel> LostFocus;
        public event Action<StatsTableCellViewModel> Unselected;
        public event Action<StatsTableCellViewModel> Selected;
        public event Action<StatsTableCellViewModel> DisplayOptionsChanged;
        public event Action<StatsTableCellViewModel> IsHighLightedChanged;

        /// <summary>
        /// Minimum content width for each spanned column; padding is added on top in UpdateMinSize
        /// and UpdateMinWidth.
        /// </summary>
        public const double MinContentWidth = 25;

        /// <summary>
        /// Minimum content height for each spanned row; padding is added on top in UpdateMinSize
        /// and UpdateMinHeight.
        /// </summary>
        public const double MinContentHeight = 19;

        public bool IsHightlightedUntilMouseLeave = false;

        private int _column = 0;

        private int _row = 0;

        /// <summary>
        /// Spans start at 1; Intersects and the resize bounds compute the last covered column or
        /// row as start + span - 1.
        /// </summary>
        private int _columnSpan = 1;
        private int _rowSpan = 1;

        private bool _isFocused = false;

        private bool _isSelected = false;
        private bool _hasKeyboardFocus = false;
        private bool _isHighLighted;

        private ViewModelBase _content;
        private double _minWidth;
        private double _minHeight;
        private StatsTableViewModel _parentTable;
        private Thickness _padding;
        private Thickness _selectionBorderThickness;
        private AlignmentDialogViewModel _AlignmentDialog;
        private DisplayOptionsViewModel _displayOptions;
        private bool _isDisplayOptionsHidden;
        private bool _isDisplayOptionsMarkerShown;
        private double _actualWidth;
        private double _actualHeight;
        private TemplatableViewModel<CellBackground, CellBackgroundViewModel> _background;
        private TemplatableViewModel<BorderOptions, BorderOptionsViewModel> _border;
        private Thickness _borderThickness;
        private bool _showOnlyOnHero;

        /// <summary>
        /// When setModel is false the model is loaded here, after UndoRedoManager is assigned,
        /// because SetModel passes it into the background, border and content view models.
        /// </summary>
        public  StatsTableCellViewModel(StatsTableViewModel parentTable, StatsTableCell model, UndoRedoManager undoRedoManager, bool setModel = false)
            : base(model, setModel, parentTable)
        {
            UndoRedoManager = undoRedoManager;
            ParentTable = parentTable;
            if (!setModel)
                SetModel(model);
        }


        /// <summary>
        /// The span setters recompute MinWidth and MinHeight from the padding currently held, and
        /// the Padding setter then recomputes both, so both values reflect the new model once this
        /// returns. Alignment and display options are not loaded here; their lazy view models read
        /// them from Model when first accessed.
        /// </summary>
        public override void SetModel(StatsTableCell model)
        {
            Column = model.Column;
            Row = model.Row;
            ColumnSpan = model.ColumnSpan;
            RowSpan = model.RowSpan;
            // SetBackground also loads BorderThickness, while SetBorder loads only the border
            // options.
            SetBackground(model);
            SetBorder(model);
            Padding = model.Padding.ToThickness();
            SetContent(model);
            IsDisplayOptionsHidden = model.IsDisplayOptionsHidden;
            ShowOnlyOnHero = model.ShowOnlyOnHero;
        }

        /// <summary>
        /// A model with no content gets a new TextCellContent, so the factory always receives an
        /// object.
        /// </summary>
        private void SetContent(StatsTableCell h)
        {
            Content = EditorFactory.GetViewModel<ProtoObject>(h.Content ?? new TextCellContent(), UndoRedoManager, this);
        }

        /// <summary>
        /// A missing or invalid background is replaced by CellBackground.Default. An
        /// InvalidOperationException while building the view model also falls back to that default
        /// rather than leaving Background unset.
        /// </summary>
        private void SetBackground(StatsTableCell h)
        {
            try
            {
                Background = new TemplatableViewModel<CellBackground, CellBackgroundViewModel>(
                    h.Background?.IsValid() == true ? h.Background : new Templatable<CellBackground>(CellBackground.Default),
                    x => new CellBackgroundViewModel(x),
                    UndoRedoManager);
            }
            catch (InvalidOperationException)
            {
                Background = new TemplatableViewModel<CellBackground, CellBackgroundViewModel>(
                    new Templatable<CellBackground>(CellBackground.Default),
                    x => new CellBackgroundViewModel(x),
                    UndoRedoManager);
            }

            BorderThickness = h.BorderThickness.ToThickness();
        }

        /// <summary>
        /// Same fallback pattern as SetBackground: a missing or invalid border, or an
        /// InvalidOperationException, gives a default BorderOptions.
        /// </summary>
        private void SetBorder(StatsTableCell h)
        {
            try
            {
                Border = new TemplatableViewModel<BorderOptions, BorderOptionsViewModel>(
                    h.Border != null && h.Border.IsValid() ? h.Border : new Templatable<BorderOptions>(new BorderOptions()),
                    x => new BorderOptionsViewModel(x),
                    UndoRedoManager);
            }
            catch (InvalidOperationException)
            {
                Border = new TemplatableViewModel<BorderOptions, BorderOptionsViewModel>(
                    new Templatable<BorderOptions>(new BorderOptions()),
                    x => new BorderOptionsViewModel(x),
                    UndoRedoManager);
            }
        }

        /// <summary>
        /// Fills the passed model and returns it. Callers such as SetModelUndoable and Receive pass
        /// a clone of Model, so the live model is not overwritten.
        /// </summary>
        public override StatsTableCell GetModel(StatsTableCell model)
        {
            model.Column = Column;
            model.Row = Row;

            model.RowSpan = RowSpan;
            model.ColumnSpan = ColumnSpan;

            model.Background = Background.GetModelOrNull();

            model.Border = Border.GetModelOrNull();
            model.BorderThickness = BorderThickness.ToSerializableThickness();
            model.Padding = Padding.ToSerializableThickness();

            // The content is written back through its own view model and cast to ProtoObject.
            model.Content = Content.GetModelBase() as ProtoObject;

            // Alignment is written only if the dialog was created; otherwise the alignment already
            // in the passed model is kept.
            if (_AlignmentDialog != null)
            {
                model.VerticalAlignment = _AlignmentDialog.VerticalAlignment;
                model.HorizontalAlignment = _AlignmentDialog.HorizontalAlignment;
            }

            // Uses the lazy display options view model if it exists, otherwise the display options
            // of the loaded model.
            model.DisplayOptions = _displayOptions?.GetModel() ?? Model.DisplayOptions;
            // When the opportunities range is not zero to infinity, the filter id was not set by
            // hand, and the content holds a filter, the opportunities filter id follows the
            // content's filter id. The object casts allow the interface test on a ProtoObject.
            if (model.DisplayOptions != null && !model.DisplayOptions.Opportunities.IsZeroToInf && !model.DisplayOptions.IsOpportunityFilterIdSetManually &&
                (object)model.Content is IFilterContainer)
                model.DisplayOptions.OpportuniesFilterId = ((IFilterContainer)(object)model.Content).FilterId;

            // Display options are dropped when they are default or when the content reports itself
            // as default, so default options are not stored.
            if ((model.DisplayOptions != null && model.DisplayOptions.IsDefault()) ||
                ((object)model.Content is IHasIsDefault && ((IHasIsDefault)(object)model.Content).IsDefault()))
                model.DisplayOptions = null;

            model.ShowOnlyOnHero = ShowOnlyOnHero;

            return model;
        }

        /// <summary>
        /// Preview pushes an undo step before the alignment changes. AlignmentChanged then applies
        /// the new alignment to the content.
        /// </summary>
        private void CreateAlignmentDialog()
        {
            _AlignmentDialog = new AlignmentDialogViewModel(Model.VerticalAlignment, Model.HorizontalAlignment);
            _AlignmentDialog.PreviewAlignmentChanged += AlignmentDialogOnPreviewAlignmentChanged;
            _AlignmentDialog.AlignmentChanged += AlignmentDialogOnAlignmentChanged;
        }

        /// <summary>
        /// Starts from an empty DisplayOptions when the model has none. Changed is handled twice;
        /// the second handler also shows the marker when this is the only selected cell.
        /// </summary>
        private void CreateDisplayOptionsViewModel()
        {
            _displayOptions = new DisplayOptionsViewModel(Model.DisplayOptions ?? new DisplayOptions());
            _displayOptions.Changed += OnDisplayOptionsChanged;
            _displayOptions.ModelUpdated += OnDisplayOptionsModelUpdated;
            _displayOptions.Changed += OnDisplayOptionsFinalChanged;
        }

        public int  Column
        {
            get => _column;
            set
            {
                _column = value;
                RaisePropertyChanged();
            }
        }

        public int Row
        {
            get => _row;
            set
            {
                _row = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Changing the span changes the minimum width: span 2 with zero padding gives 50.
        /// </summary>
        public int ColumnSpan
        {
            get => _columnSpan;
            set
            {
                _columnSpan = value;
                UpdateMinWidth();
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Changing the span changes the minimum height: span 3 with zero padding gives 57.
        /// </summary>
        public int RowSpan
        {
            get => _rowSpan;
            set
            {
                _rowSpan = value;
                UpdateMinHeight();
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Acts only on a real change. Gaining focus draws a 1-pixel selection border and shows the
        /// marker for non-default options; reading DisplayOptions here builds that view model if
        /// needed. Losing focus also clears keyboard focus, hides the marker and removes the
        /// border.
        /// </summary>
        public bool IsFocused
        {
            get => _isFocused;
            set
            {
                if (_isFocused != value)
                {
                    _isFocused = value;
                    RaisePropertyChanged();
                    if (value)
                    {
                        GotFocus?.Invoke(this);
                        SelectionBorderThickness = new Thickness(1);
                        if (!DisplayOptions.GetModel().IsDefault())
                            IsDisplayOptionsMarkerShown = true;
                    }
                    else
                    {
                        HasKeyboardFocus = false;
                        LostFocus?.Invoke(this);
                        IsDisplayOptionsMarkerShown = false;
                        SelectionBorderThickness = new Thickness(0);
                    }
                }
            }
        }

        /// <summary>
        /// The field is stored before the events fire, so handlers read the new value. Selecting
        /// also notifies the nearest EditorViewModel ancestor. The marker is hidden once the cell
        /// is neither selected nor focused.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                var changed = _isSelected != value;
                _isSelected = value;
                if (changed)
                {
                    if (value)
                    {
                        Selected?.Invoke(this);
                        this.FindParent<EditorViewModel>()?.OnItemInWorkingAreaSelected(this);
                    }
                    else
                        Unselected?.Invoke(this);
                    if (!IsSelected && !IsFocused)
                        IsDisplayOptionsMarkerShown = false;
                    RaisePropertyChanged();
                }
            }
        }

        public bool HasKeyboardFocus
        {
            get => _hasKeyboardFocus;
            set
            {
                if (_hasKeyboardFocus != value)
                {
                    _hasKeyboardFocus = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Shorthand used where only selection, not deselection, is needed.
        /// </summary>
        public void Select() => IsSelected = true;

        /// <summary>
        /// Assigning content makes this cell its parent, so content can reach the cell and its undo
        /// manager.
        /// </summary>
        public ViewModelBase Content
        {
            get => _content;
            set
            {
                _content = value;
                if (value != null)
                    value.Parent = this;
                RaisePropertyChanged();
            }
        }

        public double MinWidth
        {
            get => _minWidth;
            set
            {
                _minWidth = value;
                RaisePropertyChanged();
            }
        }

        public double MinHeight
        {
            get => _minHeight;
            set
            {
                _minHeight = value;
                RaisePropertyChanged();
            }
        }

        public StatsTableViewModel ParentTable
        {
            get => _parentTable;
            set
            {
                _parentTable = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Padding affects both minimum sizes, so both are recomputed.
        /// </summary>
        public Thickness Padding
        {
            get => _padding;
            set
            {
                _padding = value;
                UpdateMinSize();
                RaisePropertyChanged();
            }
        }

        public Thickness SelectionBorderThickness
        {
            get => _selectionBorderThickness;
            set
            {
                _selectionBorderThickness = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Built on first read from the model's stored alignment. Edits made through the dialog
        /// reach the content through the handlers wired in CreateAlignmentDialog.
        /// </summary>
        public AlignmentDialogViewModel AlignmentDialog
        {
            get
            {
                if (_AlignmentDialog == null)
                    CreateAlignmentDialog();
                return _AlignmentDialog;
            }
            set
            {
                _AlignmentDialog = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Built on first read. This is why GetModel and GetStyle read the backing fields instead
        /// of these properties, so a plain save does not create them.
        /// </summary>
        public DisplayOptionsViewModel DisplayOptions
        {
            get
            {
                if (_displayOptions == null)
                    CreateDisplayOptionsViewModel();

                return _displayOptions;
            }
            set
            {
                _displayOptions = value;
                RaisePropertyChanged();
            }
        }

        public bool IsDisplayOptionsHidden
        {
            get => _isDisplayOptionsHidden;
            set
            {
                _isDisplayOptionsHidden = value;
                RaisePropertyChanged();
            }
        }

        public bool IsDisplayOptionsMarkerShown
        {
            get => _isDisplayOptionsMarkerShown;
            set
            {
                _isDisplayOptionsMarkerShown = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set from the table's column and row sizes in SetActualSizeToDefault.
        /// </summary>
        [UndoRedoTestIgnore]
        public double ActualWidth
        {
            get => _actualWidth;
            set
            {
                _actualWidth = value;
                RaisePropertyChanged();
            }
        }

        [UndoRedoTestIgnore]
        public double ActualHeight
        {
            get => _actualHeight;
            set
            {
                _actualHeight = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The property notification and IsHighLightedChanged fire only when the value actually
        /// changes.
        /// </summary>
        public bool IsHighLighted
        {
            get => _isHighLighted;
            set
            {
                var changed = _isHighLighted != value;
                _isHighLighted = value;
                if (changed)
                {
                    RaisePropertyChanged();
                    IsHighLightedChanged?.Invoke(this);
                }
            }
        }

        public TemplatableViewModel<CellBackground, CellBackgroundViewModel> Background
        {
            get => _background;
            set
            {
                _background = value;
                RaisePropertyChanged();
            }
        }

        public TemplatableViewModel<BorderOptions, BorderOptionsViewModel> Border
        {
            get => _border;
            set
            {
                _border = value;
                RaisePropertyChanged();
            }
        }

        public Thickness BorderThickness
        {
            get => _borderThickness;
            set
            {
                _borderThickness = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowOnlyOnHero
        {
            get => _showOnlyOnHero;
            set
            {
                _showOnlyOnHero = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Example: ColumnSpan 2, RowSpan 1 and padding 4 on every side give MinWidth 25*2+8 = 58
        /// and MinHeight 19*1+8 = 27.
        /// </summary>
        private void UpdateMinSize()
        {
            MinWidth = MinContentWidth * ColumnSpan + _padding.Left + _padding.Right;
            MinHeight = MinContentHeight * RowSpan + _padding.Top + _padding.Bottom;
        }

        private void UpdateMinWidth()
        {
            MinWidth = MinContentWidth * ColumnSpan + _padding.Left + _padding.Right;
        }

        private void UpdateMinHeight()
        {
            MinHeight = MinContentHeight * RowSpan + _padding.Top + _padding.Bottom;
        }

        private void AlignmentDialogOnPreviewAlignmentChanged(AlignmentDialogViewModel sender, AlignmentDialogChangedEventArgs args)
        {
            SetAlignmentUndoable();
        }

        private void AlignmentDialogOnAlignmentChanged(AlignmentDialogViewModel sender, AlignmentDialogChangedEventArgs args)
        {
            SetAlignment(args.HorizontalAlignment, args.VerticalAlignment);
        }

        /// <summary>
        /// Captures the dialog's values at preview time. Undo calls Align with them to restore the
        /// earlier alignment.
        /// </summary>
        private void SetAlignmentUndoable()
        {
            var verticalAlignment = AlignmentDialog.VerticalAlignment;
            var horizontalAlignment = AlignmentDialog.HorizontalAlignment;
            UndoRedoManager.Push(
                cell => cell.AlignmentDialog.Align(verticalAlignment, horizontalAlignment),
                this);
        }

        /// <summary>
        /// Ignored while the display options view model is loading its own model, so loading does
        /// not count as a user change.
        /// </summary>
        private void OnDisplayOptionsChanged()
        {
            if (!DisplayOptions.IsSettingModel)
            {
                DisplayOptionsChanged?.Invoke(this);
                IsDisplayOptionsMarkerShown = !DisplayOptions.GetModel().IsDefault() && IsFocused;
            }
        }

        private void OnDisplayOptionsModelUpdated()
        {
            DisplayOptionsChanged?.Invoke(this);
            IsDisplayOptionsMarkerShown = !DisplayOptions.GetModel().IsDefault() && IsFocused;
        }

        /// <summary>
        /// Unlike the other two handlers, this one also shows the marker when the cell is selected
        /// and is the only selected cell in the table.
        /// </summary>
        private void OnDisplayOptionsFinalChanged()
        {
            DisplayOptionsChanged?.Invoke(this);
            IsDisplayOptionsMarkerShown = !DisplayOptions.GetModel().IsDefault() && (IsFocused || IsSelected && ParentTable.SelectedCells.Count == 1);
        }

        /// <summary>
        /// Single-cell case: an inclusive range test. A cell at Column 2 with ColumnSpan 3 covers
        /// columns 2 to 4, so column 4 passes (4 &lt;= 2+3-1) and column 5 fails. Larger areas use
        /// the RectExtensions overlap test.
        /// </summary>
        public bool Intersects(int column, int row, int columnSpan = 1, int rowSpan = 1)
        {
            if (columnSpan == 1 && rowSpan == 1)
                return column >= Column && column <= Column + ColumnSpan - 1 && row >= Row && row <= Row + RowSpan - 1;
            else
                return new Rect(column, row, columnSpan, rowSpan).OverlayedBy(new Rect(Column, Row, ColumnSpan, RowSpan));
        }

        /// <summary>
        /// Pushes the inverse first. Running it calls this method again with the negated delta, so
        /// a span changed from 1 to 3 by delta 2 goes back to 1.
        /// </summary>
        public void IncrementColumnSpan(int delta)
        {
            UndoRedoManager.Push(cell => cell.IncrementColumnSpan(-delta), this);
            ColumnSpan += delta;
        }

        public void IncrementRowSpan(int delta)
        {
            UndoRedoManager.Push(cell => cell.IncrementRowSpan(-delta), this);
            RowSpan += delta;
        }

        /// <summary>
        /// Tests only the cell's top-left position against the inclusive bounds; the spans are not
        /// considered.
        /// </summary>
        public bool IsInRectangle(int minColumn, int minRow, int maxColumn, int maxRow)
        {
            if (minColumn > Column || Column > maxColumn)
                return false;
            if (minRow > Row || Row > maxRow)
                return false;

            return true;
        }

        /// <summary>
        /// The old span is read before the change so the pushed step can restore it.
        /// </summary>
        public void SetColumnSpan(int columnSpan)
        {
            var oldColumnSpan = _columnSpan;
            UndoRedoManager.Push(cell => SetColumnSpan(oldColumnSpan), this);
            ColumnSpan = columnSpan;
        }

        public void SetRownSpan(int rowSpan)
        {
            var oldRowSpan = _rowSpan;
            UndoRedoManager.Push(cell => cell.SetRownSpan(oldRowSpan), this);
            RowSpan = rowSpan;
        }

        /// <summary>
        /// A cell counts as empty with no content, or with text content that is empty or
        /// whitespace.
        /// </summary>
        public bool IsEmpty()
        {
            return Content == null || Content is TextCellContentViewModel && string.IsNullOrWhiteSpace((Content as TextCellContentViewModel).Text);
        }

        /// <summary>
        /// Font options are taken only from content with templatable font options. Alignment comes
        /// from the dialog if it exists, otherwise from the model. Font options and background are
        /// cloned with CloneByProto.
        /// </summary>
        public CellStyle GetStyle()
        {
            CellStyle style = new CellStyle();
            if (Content is IHasTemplatableFontOptionsViewModel)
                style.FontOptions = ((Content as IHasTemplatableFontOptionsViewModel).FontOptions.GetModel()).CloneByProto();
            style.VerticalAlignment = _AlignmentDialog?.VerticalAlignment ?? Model.VerticalAlignment;
            style.HorizontalAlignment = _AlignmentDialog?.HorizontalAlignment ?? Model.HorizontalAlignment;
            style.Background = Background.GetModel().CloneByProto();
            return style;
        }

        public bool HasStyle()
        {
            return Content is IHasFontOptionsViewModel || Content is IHasAlignment;
        }

        /// <summary>
        /// The current style is captured first so undo can reapply it in one step. Font options are
        /// applied only when the style has them and the content supports them. Going through the
        /// AlignmentDialog property creates the dialog if needed.
        /// </summary>
        public void ApplyStyle(CellStyle style)
        {
            var oldStyle = GetStyle();
            UndoRedoManager.Push(cell => cell.ApplyStyle(oldStyle), this);
            if (style.FontOptions != null && Content is IHasTemplatableFontOptionsViewModel)
                Content.Cast<IHasTemplatableFontOptionsViewModel>().FontOptions.SetModel(style.FontOptions);
            AlignmentDialog.Align(style.VerticalAlignment, style.HorizontalAlignment);
            Background.SetModel(style.Background);
        }

        /// <summary>
        /// Goes through the undoable SetContent, so replacing the text can be undone.
        /// </summary>
        public void SetTextContent(string text)
        {
            SetContent(new TextCellContentViewModel(new TextCellContent(text), UndoRedoManager, this, true));
        }

        /// <summary>
        /// Pushes the old content, which may be null, before replacing it; Content and the parent
        /// link are then set to the new content.
        /// </summary>
        public void SetContent(ViewModelBase content)
        {
            var oldContent = Content;
            UndoRedoManager.Push(cell => cell.SetContent(oldContent), this);
            Content = content;
            content.Parent = this;
        }

        /// <summary>
        /// Content without alignment is left unchanged and no undo step is pushed.
        /// </summary>
        public void SetAlignment(HorizontalAlignment horizontal, VerticalAlignment vertical)
        {
            if (Content is IHasAlignment)
            {
                var alignmentObject = Content.Cast<IHasAlignment>();
                var oldHorizontalAligment = alignmentObject.HorizontalAlignment;
                var oldVerticalAligment = alignmentObject.VerticalAlignment;
                UndoRedoManager.Push(cell => cell.SetAlignment(oldHorizontalAligment, oldVerticalAligment), this, "Cell.SetAlignment");

                alignmentObject.HorizontalAlignment = horizontal;
                alignmentObject.VerticalAlignment = vertical;
            }
        }

        /// <summary>
        /// Each dimension is at least the minimum size. With MinWidth 58 and spanned columns 40
        /// wide in total, ActualWidth becomes 58.
        /// </summary>
        public void SetActualSizeToDefault()
        {
            ActualWidth = Math.Max(MinWidth, ParentTable.GetColumnsActualWidth(Column, ColumnSpan));
            ActualHeight = Math.Max(MinHeight, ParentTable.GetRowsActualHeight(Row, RowSpan));
        }

        /// <summary>
        /// Rectangle in the cell's own coordinates: it starts at the table origin (the negated cell
        /// offset) and is as large as the cell's first column and row.
        /// </summary>
        public Rect GetMinResizingContainerBounds()
        {
            var bounds = ParentTable.GetCellBounds(this);
            return new Rect(-bounds.X, -bounds.Y, ParentTable.GetColumnActualWidth(Column), ParentTable.GetRowActualHeight(Row));
        }

        /// <summary>
        /// Rectangle in the cell's own coordinates: it starts where the last spanned column and row
        /// begin and reaches to the table's right and bottom edges.
        /// </summary>
        public Rect GetMaxResizingContainerBounds()
        {
            var bounds = ParentTable.GetCellBounds(this);
            return new Rect(bounds.Width - ParentTable.GetColumnActualWidth(Column + ColumnSpan - 1), bounds.Height - ParentTable.GetRowActualHeight(Row + RowSpan - 1),
                            ParentTable.ActualWidth - bounds.X, ParentTable.ActualHeight - bounds.Y);
        }

        /// <summary>
        /// The undo step carries the label "SetCellPadding"; the Padding setter also recomputes the
        /// minimum sizes.
        /// </summary>
        public void SetPadding(Thickness padding)
        {
            var oldPadding = Padding;
            UndoRedoManager.Push(cell => SetPadding(oldPadding), this, "SetCellPadding");
            Padding = padding;
        }

        /// <summary>
        /// Produces "column,row : content", with "null" when there is no content.
        /// </summary>
        public override string ToString()
        {
            return $"{Column},{Row} : {(Content?.ToString() ?? "null")}";
        }

        /// <summary>
        /// Empty cells give no drag data.
        /// </summary>
        public object GetDragData()
        {
            if (!IsEmpty())
                return this;
            return null;
        }

        /// <summary>
        /// Thickness and border options are changed inside one UndoTransaction, so they are grouped
        /// together in the undo history.
        /// </summary>
        public void SetBorder(Thickness borderThicknes, BorderOptions customBorderOptions, Template<BorderOptions> template)
        {
            using (new UndoTransaction(UndoRedoManager))
            {
                SetBorderThickness(borderThicknes);
                Border.SetValuesUndoable(customBorderOptions, template);
            }
        }

        public void SetBorderThickness(Thickness borderThickness)
        {
            var oldBorderThickness = BorderThickness;
            UndoRedoManager.Push(cell => cell.SetBorderThickness(oldBorderThickness), this);
            BorderThickness = borderThickness;
        }

        /// <summary>
        /// Sides with positive thickness are passed as true to ThicknessHelper.Create, and the
        /// result is multiplied by the options' EdgeValue. Zero sides stay zero, and no undo step
        /// is pushed.
        /// </summary>
        public void UpdateBorder(BorderOptions borderOptions)
        {
            BorderThickness = ThicknessHelper.Create(BorderThickness.Left > 0, BorderThickness.Top > 0, BorderThickness.Right > 0, BorderThickness.Bottom > 0)
                .Multiply(borderOptions.EdgeValue);
        }

        public bool ContainsMultiEntity()
        {
            return Content is IMultiEntityContainer;
        }

        /// <summary>
        /// Returns 0 when the content holds no filter; OnDragOver and GetDragDatas treat 0 as no
        /// filter.
        /// </summary>
        public int GetFilterId()
        {
            if (Content is IMultiEntityContainer<Filter>)
                return Content.Cast<IMultiEntityContainer<Filter>>().EntityId;
            return 0;
        }

        /// <summary>
        /// Snapshots the current state by running GetModel on a clone of Model and cloning the
        /// result. That snapshot is pushed as the inverse, and then the new model is loaded.
        /// </summary>
        private void SetModelUndoable(StatsTableCell h)
        {
            var oldModel = GetModel(Model.CloneByProto()).CloneByProto();
            UndoRedoManager.Push(cell => cell.SetModelUndoable(oldModel), this, "StatsTableCell.SetModelUndoable");
            SetModel(h);
        }

        public bool IsWide()
        {
            return ColumnSpan > 1 || RowSpan > 1;
        }

        /// <summary>
        /// May return an empty list. A non-empty cell adds itself, and a cell holding a filter also
        /// adds that filter entity, looked up by its id.
        /// </summary>
        public List<object> GetDragDatas()
        {
            var result = new List<object>();
            if (!IsEmpty())
                result.Add(this);
            var filterId = GetFilterId();
            if (filterId != 0)
                result.Add(MultyEntityExtensions.FindEntity<Filter>(filterId));
            return result;
        }

        /// <summary>
        /// Refuses a null filter, a filter with id 0, and the filter the cell already shows;
        /// otherwise the cell becomes the only highlighted cell and accepts the drop.
        /// </summary>
        public bool OnDragOver(Filter filter)
        {
            if (filter == null)
                return false;
            if (filter.Id == 0)
                return false;
            if (filter.Id == GetFilterId())
                return false;

            return OnMultiEntityDragOver(filter);
        }

        /// <summary>
        /// Refuses the badge the cell already shows; otherwise the cell is highlighted and the drop
        /// is accepted.
        /// </summary>
        public bool OnDragOver(Badge badge)
        {
            if (Content is BadgeCellContentViewModel && (Content as BadgeCellContentViewModel).EntityId == badge?.Id)
                return false;

            return OnMultiEntityDragOver(badge);
        }

        /// <summary>
        /// Refuses the expression stat the cell already shows; otherwise the cell is highlighted
        /// and the drop is accepted.
        /// </summary>
        public bool OnDragOver(ExpressionStat expressionStat)
        {
            if (Content is ExpressionStatCellContentViewModel && (Content as ExpressionStatCellContentViewModel).EntityId == expressionStat?.Id)
                return false;

            return OnMultiEntityDragOver(expressionStat);
        }

        /// <summary>
        /// Highlights this cell as the table's only highlighted cell. Accepts only another cell
        /// with the same column and row spans, which Receive checks again.
        /// </summary>
        public bool OnDragOver(StatsTableCellViewModel cell)
        {
            if (!IsHighLighted)
            {
                ParentTable.UnhighlightAllCells();
                IsHighLighted = true;
            }
            return cell != this && cell.ColumnSpan == ColumnSpan && cell.RowSpan == RowSpan;
        }

        /// <summary>
        /// Clears every other highlight before highlighting this one, so at most one cell shows the
        /// drop target, and accepts every entity.
        /// </summary>
        public bool OnMultiEntityDragOver(MultiEntity entity)
        {
            if (!IsHighLighted)
            {
                ParentTable.UnhighlightAllCells();
                IsHighLighted = true;
            }
            return true;
        }

        /// <summary>
        /// Each Receive overload clears the highlight first, then replaces the content through the
        /// undoable SetContent.
        /// </summary>
        public void Receive(Badge badge)
        {
            IsHighLighted = false;
            SetContent(new BadgeCellContentViewModel(new BadgeCellContent(badge), true, this));
        }

        public void Receive(ExpressionStat expressionStat)
        {
            IsHighLighted = false;
            SetContent(new ExpressionStatCellContentViewModel(new StatCellContent<ExpressionStat>(expressionStat.Id), UndoRedoManager, this));
        }

        public void Receive(Filter filter)
        {
            IsHighLighted = false;
            SetContent(new FilterCellContentViewModel(new StatCellContent<Filter>(filter.Id), UndoRedoManager, this));
        }

        /// <summary>
        /// Copies another cell of the same size into this one and leaves the source unchanged. The
        /// source snapshot is moved to this cell's column and row. The whole copy is one
        /// UndoTransaction that starts with a step restoring this cell's snapshot.
        /// </summary>
        public void Receive(StatsTableCellViewModel cell)
        {
            if (cell == this || cell.ColumnSpan != ColumnSpan || cell.RowSpan != RowSpan)
                return;
            IsHighLighted = false;
            // GetModel fills a clone of the source model, and that result is cloned again, in the
            // same way as SetModelUndoable.
            var cellModel = cell.GetModel(cell.Model.CloneByProto()).CloneByProto();
            cellModel.Column = Column;
            cellModel.Row = Row;
            var myModel = GetModel(Model.CloneByProto()).CloneByProto();
            using (new UndoTransaction(UndoRedoManager))
            {
                UndoRedoManager.Push(target => target.SetModelUndoable(myModel), this, "StatsTableCell.SetModelUndoableReceiveCell");
                // The background is copied only when the source has one; otherwise this cell keeps
                // its own.
                if (cellModel.Background != null)
                {
                    Background.SetModel(cellModel.Background);
                    Background.Model = cellModel.Background;
                }
                // This StatsTableCell overload rebuilds content through the factory and pushes no
                // step of its own; the snapshot step pushed above covers it.
                SetContent(cellModel);
                IsDisplayOptionsHidden = cellModel.IsDisplayOptionsHidden;
                // Pushes its own step only when the new content supports alignment.
                SetAlignment(cellModel.HorizontalAlignment, cellModel.VerticalAlignment);
            }
        }
    }
}
