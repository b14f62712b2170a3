/*
 * Drives the popup and HUD editor. It tracks the root popup and the popup selected in the working
 * area, and applies fonts, cell backgrounds and borders to the selected cells of that popup's open
 * tab inside undo transactions. Undo, redo, the toolbar add buttons and the style actions all
 * reach the undo history through UndoRedoManager, which follows the selected tab, so changing the
 * selection switches the history they use. The last applied style of each kind and the collapsed
 * state of the side panels are saved to configuration and restored when the next editor opens.
 * Keyboard shortcuts for undo, redo and delete arrive through OnKeyPressed.
 */
using System.Linq;

using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor.AddItemsToolbar;

namespace ZenreVex.PopupHudEditor;

public partial class EditorViewModel : ObservableObject, ITemplatedEntityDialogObserver<FontOptions>, ITemplatedEntityDialogObserver<CellBackground>, ITemplatedEntityDialogObserver<BorderOptions>, IAddTable,
    IHasUndoRedoCommands, IParentWindowClosingObserver, IKeyboardScope
{
    /// <summary>
    /// Starts as a menu built with a null argument; replacing it raises a change notification.
    /// </summary>
    private NavigationMenuViewModel navigationMenu = new(null);
    private PopupViewModel rootPopup;
    private PopupViewModel selectedPopup;
    private AddTableDialogViewModel addTableDialog;
    /// <summary>
    /// Resolved from Workflow when the editor is built, and visible to derived editors.
    /// </summary>
    protected PlayersRepository PlayersRepository = Workflow.Get<PlayersRepository>();
    private bool allowNotesContainer;

    /// <summary>
    /// The profile dialog is allowed by default, while notes containers and display options start
    /// off.
    /// </summary>
    private bool allowProfileDialog = true;

    //@font-style
    private TemplatableEntityDialogViewModel<FontOptions, FontOptionsViewModel> fontDialog;

    //@cell-background
    private TemplatableEntityDialogViewModel<CellBackground, CellBackgroundViewModel> backgroundDialog;

    //@border-style
    private TemplatableEntityDialogViewModel<BorderOptions, BorderOptionsViewModel> borderDialog;

    /// <summary>
    /// Panel states start from configuration and are written back in OnParentWindowClosing.
    /// </summary>
    private bool isPropertiesPanelCollapsed = ConfigPopupHudEditor.Instance.IsPropertiesPanelCollapsed;
    private bool isFiltersPanelCollapsed = ConfigPopupHudEditor.Instance.IsFiltersPanelCollapsed;
    private AddNotesContainerButtonViewModel addNotesContainerButton;
    private AddHandsContainerButtonViewModel addHandsContainerButton;
    private AddPreflopDiagramButtonViewModel addPreflopDiagramButton;
    private AddTabsButtonViewModel addTabsButton;
    private AddPostflopDiagramButtonViewModel addPostflopDiagramButton;
    private MultiEntityRootFolder<Filter> filtersTree;
    private bool allowDisplayOptions;

    public EditorViewModel()
    {
        // Registers this editor as the active one, which other view models read;
        // AssignedPopupDialogViewModel, for one, takes the current tab from Hud.Active.
        Hud.Active = this;
        // The dialog gets this editor as its IAddTable, so confirming it ends in AddTable below.
        AddTableDialog = new AddTableDialogViewModel(this);

        //@font-style
        FontDialog = new TemplatableEntityDialogViewModel<FontOptions, FontOptionsViewModel>(this, options => new FontOptionsViewModel(options));
        // The last template is restored only if it was the last applied choice and its id still
        // names an existing template; otherwise the last custom font is used. The same rule
        // restores backgrounds and borders below.
        if (ConfigEditorFontDialog.I.IsLastAppliedTemplatedFont && ConfigEditorFontDialog.I.LastAppliedTemplatedFontId.IsValidEntityId<Template<FontOptions>>())
            FontDialog.SetSelectedObject(ConfigEditorFontDialog.I.LastAppliedTemplatedFontId.FindEntity<Template<FontOptions>>());
        else
            FontDialog.SetSelectedObject(ConfigEditorFontDialog.I.LastAppliedFont);

        //@cell-background
        BackgroundDialog = new TemplatableEntityDialogViewModel<CellBackground, CellBackgroundViewModel>(this, values => new CellBackgroundViewModel(values));
        if (ConfigEditorBackgroundDialog.I.IsLastAppliedTemplatedBackground && ConfigEditorBackgroundDialog.I.LastAppliedTemplatedBackgroundId.IsValidEntityId<Template<CellBackground>>())
            BackgroundDialog.SetSelectedObject(ConfigEditorBackgroundDialog.I.LastAppliedTemplatedBackgroundId.FindEntity<Template<CellBackground>>());
        else
            BackgroundDialog.SetSelectedObject(ConfigEditorBackgroundDialog.I.LastAppliedCustomBackground);

        //@border-style
        EditorBorderDialog = new TemplatableEntityDialogViewModel<BorderOptions, BorderOptionsViewModel>(this, options => new BorderOptionsViewModel(options));
        // Borders restore a custom value through SetSelectedCustomEntity rather than
        // SetSelectedObject.
        if (ConfigEditorBorderDialog.I.IsLastAppliedTemplatedBorder && ConfigEditorBorderDialog.I.LastAppliedTemplatedBorderId.IsValidEntityId<Template<BorderOptions>>())
            EditorBorderDialog.SetSelectedObject(ConfigEditorBorderDialog.I.LastAppliedTemplatedBorderId.FindEntity<Template<BorderOptions>>());
        else
            EditorBorderDialog.SetSelectedCustomEntity(ConfigEditorBorderDialog.I.LastAppliedCustomBorder);

        InitializeCommands();

        // Each button gets a lambda instead of the manager itself, so it uses the manager of
        // whichever tab is selected when it acts; UndoRedoManager may still be null at this point.
        AddPreflopDiagramButton = new AddPreflopDiagramButtonViewModel(() => UndoRedoManager);
        AddHandsContainerButton = new AddHandsContainerButtonViewModel(() => UndoRedoManager);
        AddNotesContainerButton = new AddNotesContainerButtonViewModel(() => UndoRedoManager);
        AddTabsButton = new AddTabsButtonViewModel(() => UndoRedoManager);
        AddPostflopDiagramButton = new AddPostflopDiagramButtonViewModel(() => UndoRedoManager);

        // Filters in this tree open in a separate editor when edited.
        FiltersTree = TreeHelper.CloneMultiEntityTree<Filter>(null);
        FiltersTree.EditEntityInSeparateEditor = true;

        Telemetry.TrackEventOnce(TeleEvents.EditorOpened);
    }

    /// <summary>
    /// Null when no popup is selected or the popup has no selected tab; the style actions check
    /// SelectedStatPage before using it.
    /// </summary>
    public UndoRedoManager UndoRedoManager => SelectedPopup?.SelectedStatPage?.UndoRedoManager;

    public NavigationMenuViewModel NavigationMenu
    {
        get => navigationMenu;
        set
        {
            navigationMenu = value;
            RaisePropertyChanged(nameof(NavigationMenu));
        }
    }

    public PopupViewModel RootPopup
    {
        get => rootPopup;
        set
        {
            // Setting the root also selects it, which drops the previous selection.
            rootPopup = value;
            SelectedPopup = value;
            RaisePropertyChanged(nameof(RootPopup));
        }
    }

    /// <summary>
    /// The tab shown in the selected popup.
    /// </summary>
    public StatPage CurrentStatPage => SelectedPopup?.SelectedStatPage?.Model;

    public PopupViewModel SelectedPopup
    {
        // Falls back to RootPopup while no popup is selected, and assigning null selects the root
        // again. The equality check compares against the field, so assigning the root while the
        // field is null still stores it and notifies.
        get => selectedPopup ?? RootPopup;
        set
        {
            if (selectedPopup == value)
                return;

            selectedPopup = value ?? RootPopup;
            RaisePropertyChanged(nameof(SelectedPopup));
        }
    }

    public AddTableDialogViewModel AddTableDialog
    {
        get => addTableDialog;
        set => addTableDialog = value;
    }

    public bool AllowNotesContainer
    {
        get => allowNotesContainer;
        set => allowNotesContainer = value;
    }

    public bool AllowProfileDialog
    {
        get => allowProfileDialog;
        set => allowProfileDialog = value;
    }

    //@font-style
    public TemplatableEntityDialogViewModel<FontOptions, FontOptionsViewModel> FontDialog
    {
        get => fontDialog;
        set
        {
            fontDialog = value;
            RaisePropertyChanged(nameof(FontDialog));
        }
    }

    //@cell-background
    public TemplatableEntityDialogViewModel<CellBackground, CellBackgroundViewModel> BackgroundDialog
    {
        get => backgroundDialog;
        set
        {
            backgroundDialog = value;
            RaisePropertyChanged(nameof(BackgroundDialog));
        }
    }

    //@border-style
    public TemplatableEntityDialogViewModel<BorderOptions, BorderOptionsViewModel> EditorBorderDialog
    {
        get => borderDialog;
        set
        {
            borderDialog = value;
            RaisePropertyChanged(nameof(EditorBorderDialog));
        }
    }

    public bool IsPropertiesPanelCollapsed
    {
        get => isPropertiesPanelCollapsed;
        set
        {
            isPropertiesPanelCollapsed = value;
            RaisePropertyChanged(nameof(IsPropertiesPanelCollapsed));
        }
    }

    public bool IsFiltersPanelCollapsed
    {
        get => isFiltersPanelCollapsed;
        set
        {
            isFiltersPanelCollapsed = value;
            RaisePropertyChanged(nameof(IsFiltersPanelCollapsed));
        }
    }

    public AddNotesContainerButtonViewModel AddNotesContainerButton
    {
        get => addNotesContainerButton;
        set
        {
            addNotesContainerButton = value;
            RaisePropertyChanged(nameof(AddNotesContainerButton));
        }
    }

    public AddHandsContainerButtonViewModel AddHandsContainerButton
    {
        get => addHandsContainerButton;
        set
        {
            addHandsContainerButton = value;
            RaisePropertyChanged(nameof(AddHandsContainerButton));
        }
    }

    public AddPreflopDiagramButtonViewModel AddPreflopDiagramButton
    {
        get => addPreflopDiagramButton;
        set
        {
            addPreflopDiagramButton = value;
            RaisePropertyChanged(nameof(AddPreflopDiagramButton));
        }
    }

    public AddTabsButtonViewModel AddTabsButton
    {
        get => addTabsButton;
        set
        {
            addTabsButton = value;
            RaisePropertyChanged(nameof(AddTabsButton));
        }
    }

    public AddPostflopDiagramButtonViewModel AddPostflopDiagramButton
    {
        get => addPostflopDiagramButton;
        set
        {
            addPostflopDiagramButton = value;
            RaisePropertyChanged(nameof(AddPostflopDiagramButton));
        }
    }

    public MultiEntityRootFolder<Filter> FiltersTree
    {
        get => filtersTree;
        set
        {
            filtersTree = value;
            RaisePropertyChanged(nameof(FiltersTree));
        }
    }

    //@display-options
    public bool AllowDisplayOptions
    {
        get => allowDisplayOptions;
        set
        {
            allowDisplayOptions = value;
            RaisePropertyChanged(nameof(AllowDisplayOptions));
        }
    }

    //@font-style
    private void SaveFontSettings(FontOptions customFont, int templatedFontId)
    {
        // Template id 0 marks a custom value, so the flag the constructor reads follows from the
        // id; the settings are saved at once.
        ConfigEditorFontDialog.I.LastAppliedFont = customFont;
        ConfigEditorFontDialog.I.LastAppliedTemplatedFontId = templatedFontId;
        ConfigEditorFontDialog.I.IsLastAppliedTemplatedFont = templatedFontId != 0;
        ConfigEditorFontDialog.I.Save();
    }

    //@font-style 
    public void OnApplyCustomEntityExecute(FontOptions entity)
    {
        if (SelectedPopup?.SelectedStatPage == null)
            return;

        // One transaction wraps every selected cell, so a single undo reverts the whole change.
        using (new UndoTransaction(UndoRedoManager, nameof(OnApplyCustomEntityExecute)))
        {
            // Only cells whose content has templatable font options are touched. Each gets its own
            // CloneByProto result as the custom value, with a null template.
            SelectedPopup.SelectedStatPage.GetSelectedCells()
                .Select(item => item.Content)
                .OfType<IHasTemplatableFontOptionsViewModel>()
                .ForEach(item => item.FontOptions.SetValuesUndoable(entity.CloneByProto(), null));
        }

        // Settings are saved after the cells change, so if applying throws, the previous choice
        // stays stored.
        SaveFontSettings(entity, 0);
    }

    //@font-style 
    public void OnApplyTemplateExecute(Template<FontOptions> templatedEntity)
    {
        if (SelectedPopup?.SelectedStatPage == null)
            return;

        using (new UndoTransaction(UndoRedoManager, nameof(OnApplyTemplateExecute)))
        {
            // Same as above with the roles swapped: a null custom value and a cloned template.
            SelectedPopup.SelectedStatPage.GetSelectedCells()
                .Select(item => item.Content)
                .OfType<IHasTemplatableFontOptionsViewModel>()
                .ForEach(item => item.FontOptions.SetValuesUndoable(null, templatedEntity.CloneByProto()));
        }

        // Stores the template's id so the next editor selects it again.
        SaveFontSettings(null, templatedEntity.Id);
    }

    //@cell-background
    private void SaveBackgroundSettings(CellBackground customFont, int templatedBackgroundId)
    {
        ConfigEditorBackgroundDialog.I.LastAppliedCustomBackground = customFont;
        ConfigEditorBackgroundDialog.I.LastAppliedTemplatedBackgroundId = templatedBackgroundId;
        ConfigEditorBackgroundDialog.I.IsLastAppliedTemplatedBackground = templatedBackgroundId != 0;
        ConfigEditorBackgroundDialog.I.Save();
    }

    //@cell-background
    public void OnApplyCustomEntityExecute(CellBackground customValue)
    {
        if (SelectedPopup?.SelectedStatPage == null)
            return;

        using (new UndoTransaction(UndoRedoManager, nameof(OnApplyCustomEntityExecute)))
        {
            // Backgrounds go to every selected cell, with no check on the content type.
            SelectedPopup.SelectedStatPage.GetSelectedCells()
                .ForEach(item => item.Background.SetValuesUndoable(customValue.CloneByProto(), null));
        }

        SaveBackgroundSettings(customValue, 0);
    }

    //@cell-background
    public void OnApplyTemplateExecute(Template<CellBackground> template)
    {
        if (SelectedPopup?.SelectedStatPage == null)
            return;

        using (new UndoTransaction(UndoRedoManager, nameof(OnApplyTemplateExecute)))
        {
            SelectedPopup.SelectedStatPage.GetSelectedCells()
                .ForEach(item => item.Background.SetValuesUndoable(null, template.CloneByProto()));
        }

        SaveBackgroundSettings(null, template.Id);
    }

    //@border-style
    private void SaveBorderSettings(BorderOptions customBorder, int templatedBorderId)
    {
        ConfigEditorBorderDialog.I.LastAppliedCustomBorder = customBorder;
        ConfigEditorBorderDialog.I.LastAppliedTemplatedBorderId = templatedBorderId;
        ConfigEditorBorderDialog.I.IsLastAppliedTemplatedBorder = templatedBorderId != 0;
        ConfigEditorBorderDialog.I.Save();
    }

    //@border-style 
    public void OnApplyCustomEntityExecute(BorderOptions entity)
    {
        if (SelectedPopup?.SelectedStatPage == null)
            return;

        using (new UndoTransaction(UndoRedoManager, ""))
        {
            // Borders are set per stats table of the tab, and each table applies them to its own
            // selected cells. The undo name is empty, and the value is passed without cloning.
            SelectedPopup.SelectedStatPage.GetStatsTables()
                .ForEach(h => h.SetBorderToSelectedCells(entity, null));
        }

        SaveBorderSettings(entity, 0);
    }

    //@border-style
    public void OnApplyTemplateExecute(Template<BorderOptions> template)
    {
        if (SelectedPopup?.SelectedStatPage == null)
            return;

        using (new UndoTransaction(UndoRedoManager, ""))
        {
            SelectedPopup.SelectedStatPage.GetStatsTables()
                .ForEach(h => h.SetBorderToSelectedCells(null, template));
        }

        SaveBorderSettings(null, template.Id);
    }

    private void InitializeCommands()
    {
        // Undo and redo are enabled only while the current manager reports operations to undo or
        // redo.
        PreviewCommand = new RelayCommand(PreviewExecute, PreviewCanExecute);
        SwitchIsCollapsedPropertiesCommand = new RelayCommand(TogglePropertiesPanel);
        SwitchIsCollapsedFiltersCommand = new RelayCommand(ToggleFiltersPanel);
        UndoCommand = new RelayCommand(UndoLast, CanUndo);
        RedoCommand = new RelayCommand(RedoLast, CanRedo);
    }

    /// <summary>
    /// A plain editor has nothing to preview in; the profile editors show their popup.
    /// </summary>
    public virtual bool PreviewCanExecute() => false;

    /// <summary>
    /// Does nothing here; it is virtual so that a derived editor can supply a preview.
    /// </summary>
    public virtual void PreviewExecute()
    {
    }

    public ICommand PreviewCommand { get; set; }
    public ICommand SwitchIsCollapsedPropertiesCommand { get; set; }
    public ICommand SwitchIsCollapsedFiltersCommand { get; set; }
    public ICommand UndoCommand { get; set; }
    public ICommand RedoCommand { get; set; }

    private void TogglePropertiesPanel()
    {
        IsPropertiesPanelCollapsed = !IsPropertiesPanelCollapsed;
    }

    private void ToggleFiltersPanel()
    {
        IsFiltersPanelCollapsed = !IsFiltersPanelCollapsed;
    }

    public void UndoExecute()
    {
    }

    private void UndoLast()
    {
        // Reached through UndoCommand, whose CanUndo is false when there is no manager, so the
        // null case is filtered out there.
        UndoRedoManager.Undo();
    }

    private bool CanUndo()
    {
        // Comparing with true turns a missing manager into false.
        return UndoRedoManager?.HasUndoOperations == true;
    }

    private void RedoLast()
    {
        UndoRedoManager.Redo();
    }

    private bool CanRedo()
    {
        return UndoRedoManager?.HasRedoOperations == true;
    }

    public void AddTable(int columns, int rows)
    {
        // Creates a table with the requested columns and rows through the selected tab's command,
        // with 0, 0 passed first. Nothing happens when no tab is selected.
        if (SelectedPopup.SelectedStatPage != null)
            SelectedPopup.SelectedStatPage.CreateTableInCenterCommand.Execute(new CreateTableCommandParameter(0, 0, columns, rows));
    }

    public void OnItemInWorkingAreaSelected(ViewModelBase item)
    {
        // Clicking an item selects the PopupViewModel that FindParent returns for it; if there is
        // none, the null result selects the root.
        SelectedPopup = item.FindParent<PopupViewModel>();
    }

    public void OnStatPageItemRemoved(StatPageItemViewModel removedItem)
    {
        // When the removed item held the selected nested popup, selection moves to the popup that
        // contained it, so it does not stay on the removed popup.
        if (removedItem.Content is PopupViewModel && SelectedPopup == removedItem.Content)
            SelectedPopup = removedItem.FindParent<PopupViewModel>();
    }

    public void OnParentWindowClosing()
    {
        // Configuration is saved only when a panel state differs from the stored one.
        if (ConfigPopupHudEditor.Instance.IsFiltersPanelCollapsed != IsFiltersPanelCollapsed ||
            ConfigPopupHudEditor.Instance.IsPropertiesPanelCollapsed != IsPropertiesPanelCollapsed)
        {
            ConfigPopupHudEditor.Instance.IsFiltersPanelCollapsed = IsFiltersPanelCollapsed;
            ConfigPopupHudEditor.Instance.IsPropertiesPanelCollapsed = IsPropertiesPanelCollapsed;
            ConfigPopupHudEditor.Instance.Save();
        }
    }

    public bool OnKeyPressed(KeyEventArgs e)
    {
        // Modifiers must equal Control exactly, so Ctrl+Shift+Z does not match. The key is
        // reported as handled even when there is nothing to undo.
        if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Z)
        {
            if (UndoCommand.CanExecute(null))
                UndoCommand.Execute(null);
            return true;
        }

        if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Y)
        {
            if (RedoCommand.CanExecute(null))
                RedoCommand.Execute(null);
            return true;
        }

        // Delete runs on the root popup's selected tab and still returns false, which leaves the
        // key unhandled.
        if (e.Key == Key.Delete)
            RootPopup?.SelectedStatPage?.DeleleSelectedItemsCommand.Execute(null);
        return false;
    }
}
