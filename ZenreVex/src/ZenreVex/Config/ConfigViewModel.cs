/*
 * Gathers the settings pages of the configuration screen into one bindable object: each field
 * holds a child view model, most built around a shared config instance, and a matching property
 * exposes it to the view. Saving is driven by SaveCommand, which calls Save to walk the children
 * in a fixed order and ask each one to persist itself. Two reset commands first ask the user
 * through the message dialog service and only then reset a fixed group of children. Selecting the
 * databases tab is the only property change with a side effect: it starts an asynchronous load of
 * the database list.
 */
using System.Windows;
using System.Windows.Input;
using App.Choices;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Properties;

namespace ZenreVex.Config
{
    /// <summary>
    /// Root view model for the configuration screen; every child it holds is created when this
    /// object is built, so the view can bind to any page straight away.
    /// </summary>
    public class ConfigViewModel : ObservableObject
    {
        /// <summary>
        /// Most children below are built from a shared config instance plus the literal true; the
        /// rest (maintainance, database, navigationMenu, registrationDialog, aliases, databases)
        /// take no arguments.
        /// </summary>
        private ConfigHandViewViewModel configHandView = new ConfigHandViewViewModel(ZenreVex.Config.ConfigHandView.Instance, true);

        private ConfigNotesViewModel configNotes = new ConfigNotesViewModel(ZenreVex.DataView.ConfigNotes.I, true);

        private ConfigGameTypesViewModel configGameTypes = new ConfigGameTypesViewModel(ZenreVex.Model.ConfigGameTypes.I, true);

        private ConfigMaintainanceViewModel maintainance = new ConfigMaintainanceViewModel();

        private ConfigDataViewGeneralViewModel dataViewGeneral = new ConfigDataViewGeneralViewModel(ConfigDataViewGeneral.Instance, true);

        private ConfigPopupDataViewViewModel popupDataView = new ConfigPopupDataViewViewModel(ConfigPopupDataView.Instance, true);

        private ConfigHudDataViewViewModel hudDataView = new ConfigHudDataViewViewModel(ConfigHudDataView.Instance, true);

        private ConfigPreflopDiagramViewModel preflopDiagram = new ConfigPreflopDiagramViewModel(ConfigPreflopDiagram.Instance, true);

        private ConfigPostflopDiagramViewModel postflopDiagram = new ConfigPostflopDiagramViewModel(ConfigPostflopDiagram.Instance, true);

        private ConfigAutoImportViewModel autoImport = new ConfigAutoImportViewModel(ConfigAutoImport.I, true);

        private ConfigHudGeneralViewModel hudGeneral = new ConfigHudGeneralViewModel(ConfigHudGeneral.I, true);

        private ConfigNotesIconViewModel notesIcon = new ConfigNotesIconViewModel(ConfigNotesIcon.Instance, true);

        private ConfigStatsPopupGeneralViewModel statsPopupGeneral = new ConfigStatsPopupGeneralViewModel(ConfigStatsPopupGeneral.I, true);

        private ConfigBoardGroupsViewModel boardGroups = new ConfigBoardGroupsViewModel(ConfigBoardGroups.Instance, true);

        private ConfigBetSizingViewModel betSizings = new ConfigBetSizingViewModel(ConfigBetSizing.I, true);

        private ConfigRoomsViewModel rooms = new ConfigRoomsViewModel(ConfigRooms.Instance, true);

        private ConfigColorMarkersViewModel colorMarkers = new ConfigColorMarkersViewModel(ConfigColorMarkers.I, true);

        private ConfigDatabaseViewModel database = new ConfigDatabaseViewModel();

        private ConfigStatsBuildingViewModel manualImport = new ConfigStatsBuildingViewModel(ConfigStatsBuilding.I, true);

        private ConfigReplayerViewModel replayer = new ConfigReplayerViewModel(ConfigReplayer.I, true);

        private NavigationMenuViewModel navigationMenu = new NavigationMenuViewModel();

        private ConfigLogginViewModel logging = new ConfigLogginViewModel(ConfigLogging.I, true);

        private RegistrationDialogViewModel registrationDialog = new RegistrationDialogViewModel();

        private ConfigPlayerAliasesViewModel aliases = new ConfigPlayerAliasesViewModel();

        private ConfigCurrenciesViewModel currencies = new ConfigCurrenciesViewModel(ConfigCurrencies.I, true);

        private ConfigDatabasesViewModel databases = new ConfigDatabasesViewModel();

        private ConfigLanguagesViewModel languages = new ConfigLanguagesViewModel(ConfigLanguage.Instance, true);

        /// <summary>
        /// Left unset at declaration and filled in by the constructor, because it needs values from
        /// LicenseProvider.
        /// </summary>
        private PurchasedPackagesViewModel purchasedPackages;

        /// <summary>
        /// Backing field for the databases tab flag; see the setter for the load it triggers.
        /// </summary>
        private bool isDatabasesTabSeleceted;

        public ConfigViewModel()
        {
            // Save is wired here once; the property has a public setter, so a caller can still
            // replace the command.
            this.SaveCommand = new RelayCommand(this.Save);
            // LicenseProvider.A() is called once per argument, and the value goes through the
            // property setter, so PropertyChanged for PurchasedPackages is raised during
            // construction.
            this.PurchasedPackages = new PurchasedPackagesViewModel(LicenseProvider.A().C, LicenseProvider.A().c);
        }

        /// <summary>
        /// Every child property below follows the same pattern: the setter stores the new instance
        /// with no equality check and raises PropertyChanged under a literal name that must match
        /// the property name exactly, or bound controls will not refresh.
        /// </summary>
        public ConfigHandViewViewModel ConfigHandView
        {
            get
            {
                return this.configHandView;
            }

            // A replacement takes effect for Save and the reset commands as well, because they
            // read the properties rather than the fields.
            set
            {
                this.configHandView = value;
                this.RaisePropertyChanged("ConfigHandView");
            }
        }

        public ConfigNotesViewModel ConfigNotes
        {
            get
            {
                return this.configNotes;
            }

            set
            {
                this.configNotes = value;
                this.RaisePropertyChanged("ConfigNotes");
            }
        }

        public ConfigGameTypesViewModel ConfigGameTypes
        {
            get
            {
                return this.configGameTypes;
            }

            set
            {
                this.configGameTypes = value;
                this.RaisePropertyChanged("ConfigGameTypes");
            }
        }

        public ConfigMaintainanceViewModel Maintainance
        {
            get
            {
                return this.maintainance;
            }

            set
            {
                this.maintainance = value;
                this.RaisePropertyChanged("Maintainance");
            }
        }

        public ConfigDataViewGeneralViewModel DataViewGeneral
        {
            get
            {
                return this.dataViewGeneral;
            }

            set
            {
                this.dataViewGeneral = value;
                this.RaisePropertyChanged("DataViewGeneral");
            }
        }

        public ConfigPopupDataViewViewModel PopupDataView
        {
            get
            {
                return this.popupDataView;
            }

            set
            {
                this.popupDataView = value;
                this.RaisePropertyChanged("PopupDataView");
            }
        }

        public ConfigHudDataViewViewModel HudDataView
        {
            get
            {
                return this.hudDataView;
            }

            set
            {
                this.hudDataView = value;
                this.RaisePropertyChanged("HudDataView");
            }
        }

        public ConfigPreflopDiagramViewModel PreflopDiagram
        {
            get
            {
                return this.preflopDiagram;
            }

            set
            {
                this.preflopDiagram = value;
                this.RaisePropertyChanged("PreflopDiagram");
            }
        }

        public ConfigPostflopDiagramViewModel PostflopDiagram
        {
            get
            {
                return this.postflopDiagram;
            }

            set
            {
                this.postflopDiagram = value;
                this.RaisePropertyChanged("PostflopDiagram");
            }
        }

        public ConfigAutoImportViewModel AutoImport
        {
            get
            {
                return this.autoImport;
            }

            set
            {
                this.autoImport = value;
                this.RaisePropertyChanged("AutoImport");
            }
        }

        public ConfigHudGeneralViewModel HudGeneral
        {
            get
            {
                return this.hudGeneral;
            }

            set
            {
                this.hudGeneral = value;
                this.RaisePropertyChanged("HudGeneral");
            }
        }

        public ConfigNotesIconViewModel NotesIcon
        {
            get
            {
                return this.notesIcon;
            }

            set
            {
                this.notesIcon = value;
                this.RaisePropertyChanged("NotesIcon");
            }
        }

        public ConfigStatsPopupGeneralViewModel StatsPopupGeneral
        {
            get
            {
                return this.statsPopupGeneral;
            }

            set
            {
                this.statsPopupGeneral = value;
                this.RaisePropertyChanged("StatsPopupGeneral");
            }
        }

        public ConfigBoardGroupsViewModel BoardGroups
        {
            get
            {
                return this.boardGroups;
            }

            set
            {
                this.boardGroups = value;
                this.RaisePropertyChanged("BoardGroups");
            }
        }

        public ConfigBetSizingViewModel BetSizings
        {
            get
            {
                return this.betSizings;
            }

            set
            {
                this.betSizings = value;
                this.RaisePropertyChanged("BetSizings");
            }
        }

        public ConfigRoomsViewModel Rooms
        {
            get
            {
                return this.rooms;
            }

            set
            {
                this.rooms = value;
                this.RaisePropertyChanged("Rooms");
            }
        }

        public ConfigColorMarkersViewModel ColorMarkers
        {
            get
            {
                return this.colorMarkers;
            }

            set
            {
                this.colorMarkers = value;
                this.RaisePropertyChanged("ColorMarkers");
            }
        }

        public ConfigDatabaseViewModel Database
        {
            get
            {
                return this.database;
            }

            set
            {
                this.database = value;
                this.RaisePropertyChanged("Database");
            }
        }

        public ConfigStatsBuildingViewModel ManualImport
        {
            get
            {
                return this.manualImport;
            }

            set
            {
                this.manualImport = value;
                this.RaisePropertyChanged("ManualImport");
            }
        }

        public ConfigReplayerViewModel Replayer
        {
            get
            {
                return this.replayer;
            }

            set
            {
                this.replayer = value;
                this.RaisePropertyChanged("Replayer");
            }
        }

        public NavigationMenuViewModel NavigationMenu
        {
            get
            {
                return this.navigationMenu;
            }

            set
            {
                this.navigationMenu = value;
                this.RaisePropertyChanged("NavigationMenu");
            }
        }

        public ConfigLogginViewModel Logging
        {
            get
            {
                return this.logging;
            }

            set
            {
                this.logging = value;
                this.RaisePropertyChanged("Logging");
            }
        }

        public RegistrationDialogViewModel RegistrationDialog
        {
            get
            {
                return this.registrationDialog;
            }

            set
            {
                this.registrationDialog = value;
                this.RaisePropertyChanged("RegistrationDialog");
            }
        }

        public ConfigPlayerAliasesViewModel Aliases
        {
            get
            {
                return this.aliases;
            }

            set
            {
                this.aliases = value;
                this.RaisePropertyChanged("Aliases");
            }
        }

        public ConfigCurrenciesViewModel Currencies
        {
            get
            {
                return this.currencies;
            }

            set
            {
                this.currencies = value;
                this.RaisePropertyChanged("Currencies");
            }
        }

        /// <summary>
        /// Load is run on this instance only when IsDatabasesTabSeleceted is set to true.
        /// </summary>
        public ConfigDatabasesViewModel Databases
        {
            get
            {
                return this.databases;
            }

            set
            {
                this.databases = value;
                this.RaisePropertyChanged("Databases");
            }
        }

        public ConfigLanguagesViewModel Languages
        {
            get
            {
                return this.languages;
            }

            set
            {
                this.languages = value;
                this.RaisePropertyChanged("Languages");
            }
        }

        /// <summary>
        /// Unlike most children, this one is not part of Save and neither reset command touches it.
        /// </summary>
        public PurchasedPackagesViewModel PurchasedPackages
        {
            get
            {
                return this.purchasedPackages;
            }

            set
            {
                this.purchasedPackages = value;
                this.RaisePropertyChanged("PurchasedPackages");
            }
        }

        /// <summary>
        /// Bound to the selection state of the databases tab; it is the one property whose setter
        /// does more than store and notify.
        /// </summary>
        public bool IsDatabasesTabSeleceted
        {
            get
            {
                return this.isDatabasesTabSeleceted;
            }

            // The notification is raised before the load starts, so bindings see the new selection
            // at once.
            set
            {
                this.isDatabasesTabSeleceted = value;
                this.RaisePropertyChanged("IsDatabasesTabSeleceted");

                // Only true starts a load, and it does so every time: setting true twice in a row
                // starts two loads, while setting false leaves the loaded data in place.
                if (value)
                {
                    // The setter does not wait for the load; it returns as soon as LoadDatabases
                    // reaches its first await.
                    this.LoadDatabases();
                }
            }
        }

        /// <summary>
        /// Assigned in the constructor; this auto-property raises no change notification if it is
        /// reassigned later.
        /// </summary>
        public ICommand SaveCommand { get; set; }

        /// <summary>
        /// Plain auto-property with no notification, so bindings read it once and will not pick up
        /// later changes.
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Each read of this property builds a new RelayCommand, so a binding gets a fresh instance
        /// whenever it re-reads the value.
        /// </summary>
        public ICommand ResetToDefaultDataViewGeneralCommand
        {
            get
            {
                return new RelayCommand(this.ResetToDefaultDataViewGeneralSettings);
            }
        }

        public ICommand ResetToDefaultHudGeneralCommand
        {
            get
            {
                return new RelayCommand(this.ResetToDefaultHudGeneralSettings);
            }
        }

        /// <summary>
        /// async void, so the caller cannot await the load or catch an error from it; the Databases
        /// property is read when the call runs, not when the class is built.
        /// </summary>
        private async void LoadDatabases()
        {
            await Databases.Load();
        }

        /// <summary>
        /// Runs the children one after another in this order; if one throws, the ones after it are
        /// not saved. Maintainance, Database, NavigationMenu, RegistrationDialog, Databases and
        /// PurchasedPackages are not included.
        /// </summary>
        private void Save()
        {
            this.ConfigHandView.SaveIfChanged();
            this.ConfigNotes.SaveIfChanged();
            this.ConfigGameTypes.SaveIfChanged();
            this.DataViewGeneral.SaveIfChanged();
            this.PopupDataView.SaveIfChanged();
            this.HudDataView.SaveIfChanged();
            this.PreflopDiagram.SaveIfChanged();
            this.PostflopDiagram.SaveIfChanged();
            this.AutoImport.SaveIfChanged();
            this.HudGeneral.SaveIfChanged();
            this.NotesIcon.SaveIfChanged();
            this.StatsPopupGeneral.SaveIfChanged();
            this.BoardGroups.SaveIfChanged();
            this.BetSizings.SaveIfChanged();
            this.Rooms.SaveIfChanged();
            this.ColorMarkers.SaveIfChanged();
            this.ManualImport.SaveIfChanged();
            this.Replayer.SaveIfChanged();
            this.Logging.SaveIfChanged();
            // Aliases is the one child called through Save rather than SaveIfChanged, so its save
            // runs whether or not anything changed.
            this.Aliases.Save();
            this.Currencies.SaveIfChanged();
            this.Languages.SaveIfChanged();
        }

        /// <summary>
        /// Resets the data view group as a unit: the general settings, the HUD data view and the
        /// popup data view.
        /// </summary>
        private void ResetToDefaultDataViewGeneralSettings()
        {
            // The dialog service is looked up through Workflow at each call rather than held in a
            // field.
            MessageBoxResult result = Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Properties.Common.AreYouSure, false);

            // Only Yes goes ahead; No and Cancel both return without touching any settings.
            if (result == MessageBoxResult.Yes)
            {
                this.DataViewGeneral.ResetToDefault();
                this.HudDataView.ResetToDefault();
                this.PopupDataView.ResetToDefault();
            }
        }

        /// <summary>
        /// Resets the HUD group as a unit: the general HUD settings, the HUD data view and the
        /// notes icon.
        /// </summary>
        private void ResetToDefaultHudGeneralSettings()
        {
            // Same confirmation as the data view reset, with the same message and arguments.
            MessageBoxResult result = Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Properties.Common.AreYouSure, false);

            if (result == MessageBoxResult.Yes)
            {
                this.HudGeneral.ResetToDefault();
                // HudDataView is reset by both reset commands, so running either one returns the
                // HUD data view to its defaults.
                this.HudDataView.ResetToDefault();
                this.NotesIcon.ResetToDefault();
            }
        }
    }
}
