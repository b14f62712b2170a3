namespace ZenreVex.Properties
{
    using System;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Common
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Common()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("ZenreVex.Properties.Common", typeof(Common).Assembly);
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string Abbreviation { get { return ResourceManager.GetString("Abbreviation", resourceCulture); } }

        public static string Action { get { return ResourceManager.GetString("Action", resourceCulture); } }

        public static string Active { get { return ResourceManager.GetString("Active", resourceCulture); } }

        public static string Add { get { return ResourceManager.GetString("Add", resourceCulture); } }

        public static string AddCaps { get { return ResourceManager.GetString("AddCaps", resourceCulture); } }

        public static string AddLabel { get { return ResourceManager.GetString("AddLabel", resourceCulture); } }

        public static string AddNoteCaps { get { return ResourceManager.GetString("AddNoteCaps", resourceCulture); } }

        public static string AddStat { get { return ResourceManager.GetString("AddStat", resourceCulture); } }

        public static string Advanced { get { return ResourceManager.GetString("Advanced", resourceCulture); } }

        public static string Alias { get { return ResourceManager.GetString("Alias", resourceCulture); } }

        public static string Alignment { get { return ResourceManager.GetString("Alignment", resourceCulture); } }

        public static string Alisses { get { return ResourceManager.GetString("Alisses", resourceCulture); } }

        public static string All { get { return ResourceManager.GetString("All", resourceCulture); } }

        public static string AllTime { get { return ResourceManager.GetString("AllTime", resourceCulture); } }

        public static string AlreadyExists { get { return ResourceManager.GetString("AlreadyExists", resourceCulture); } }

        public static string Amount { get { return ResourceManager.GetString("Amount", resourceCulture); } }

        public static string And { get { return ResourceManager.GetString("And", resourceCulture); } }

        public static string AndCaps { get { return ResourceManager.GetString("AndCaps", resourceCulture); } }

        public static string AplyRange { get { return ResourceManager.GetString("AplyRange", resourceCulture); } }

        public static string Apperance { get { return ResourceManager.GetString("Apperance", resourceCulture); } }

        public static string Apply { get { return ResourceManager.GetString("Apply", resourceCulture); } }

        public static string AreYouSure { get { return ResourceManager.GetString("AreYouSure", resourceCulture); } }

        public static string AreYouSureDelete { get { return ResourceManager.GetString("AreYouSureDelete", resourceCulture); } }

        public static string AtLeastOne { get { return ResourceManager.GetString("AtLeastOne", resourceCulture); } }

        public static string AutoImport { get { return ResourceManager.GetString("AutoImport", resourceCulture); } }

        public static string Background { get { return ResourceManager.GetString("Background", resourceCulture); } }

        public static string BackToPlayersStats { get { return ResourceManager.GetString("BackToPlayersStats", resourceCulture); } }

        public static string Badge { get { return ResourceManager.GetString("Badge", resourceCulture); } }

        public static string BadgeDots { get { return ResourceManager.GetString("BadgeDots", resourceCulture); } }

        public static string Badges { get { return ResourceManager.GetString("Badges", resourceCulture); } }

        public static string BadgesEditor { get { return ResourceManager.GetString("BadgesEditor", resourceCulture); } }

        public static string BaseStats { get { return ResourceManager.GetString("BaseStats", resourceCulture); } }

        public static string BetSizing { get { return ResourceManager.GetString("BetSizing", resourceCulture); } }

        public static string BorderDialogTitle { get { return ResourceManager.GetString("BorderDialogTitle", resourceCulture); } }

        public static string BorderString { get { return ResourceManager.GetString("BorderString", resourceCulture); } }

        public static string Build { get { return ResourceManager.GetString("Build", resourceCulture); } }

        public static string Cancel { get { return ResourceManager.GetString("Cancel", resourceCulture); } }

        public static string Cell { get { return ResourceManager.GetString("Cell", resourceCulture); } }

        public static string CellUpper { get { return ResourceManager.GetString("CellUpper", resourceCulture); } }

        public static string Change { get { return ResourceManager.GetString("Change", resourceCulture); } }

        public static string ChangeDotted { get { return ResourceManager.GetString("ChangeDotted", resourceCulture); } }

        public static string Clear { get { return ResourceManager.GetString("Clear", resourceCulture); } }

        public static string ClearFilter { get { return ResourceManager.GetString("ClearFilter", resourceCulture); } }

        public static string Clone { get { return ResourceManager.GetString("Clone", resourceCulture); } }

        public static string Color { get { return ResourceManager.GetString("Color", resourceCulture); } }

        public static string ColorPicker { get { return ResourceManager.GetString("ColorPicker", resourceCulture); } }

        public static string ColorRange { get { return ResourceManager.GetString("ColorRange", resourceCulture); } }

        public static string Colors { get { return ResourceManager.GetString("Colors", resourceCulture); } }

        public static string Connect { get { return ResourceManager.GetString("Connect", resourceCulture); } }

        public static string Connected { get { return ResourceManager.GetString("Connected", resourceCulture); } }

        public static string Connecting { get { return ResourceManager.GetString("Connecting", resourceCulture); } }

        public static string Copy { get { return ResourceManager.GetString("Copy", resourceCulture); } }

        public static string CopyTab { get { return ResourceManager.GetString("CopyTab", resourceCulture); } }

        public static string Create { get { return ResourceManager.GetString("Create", resourceCulture); } }

        public static string CreateCaps { get { return ResourceManager.GetString("CreateCaps", resourceCulture); } }

        public static string CreateFilter { get { return ResourceManager.GetString("CreateFilter", resourceCulture); } }

        public static string CreateFolder { get { return ResourceManager.GetString("CreateFolder", resourceCulture); } }

        public static string CreateNew { get { return ResourceManager.GetString("CreateNew", resourceCulture); } }

        public static string CreateStat { get { return ResourceManager.GetString("CreateStat", resourceCulture); } }

        public static string CriticalError { get { return ResourceManager.GetString("CriticalError", resourceCulture); } }

        public static string Currencies { get { return ResourceManager.GetString("Currencies", resourceCulture); } }

        public static string CurrentlyWeSupportOnlyTheFollowingResolutions { get { return ResourceManager.GetString("CurrentlyWeSupportOnlyTheFollowingResolutions", resourceCulture); } }

        public static string Cut { get { return ResourceManager.GetString("Cut", resourceCulture); } }

        public static string Database { get { return ResourceManager.GetString("Database", resourceCulture); } }

        public static string DateRange { get { return ResourceManager.GetString("DateRange", resourceCulture); } }

        public static string DateStarts { get { return ResourceManager.GetString("DateStarts", resourceCulture); } }

        public static string Days { get { return ResourceManager.GetString("Days", resourceCulture); } }

        public static string Delete { get { return ResourceManager.GetString("Delete", resourceCulture); } }

        public static string DeleteSelection { get { return ResourceManager.GetString("DeleteSelection", resourceCulture); } }

        public static string DependsOnFilter { get { return ResourceManager.GetString("DependsOnFilter", resourceCulture); } }

        public static string Description { get { return ResourceManager.GetString("Description", resourceCulture); } }

        public static string DirectoryIsNotEmpty { get { return ResourceManager.GetString("DirectoryIsNotEmpty", resourceCulture); } }

        public static string DisablePopups { get { return ResourceManager.GetString("DisablePopups", resourceCulture); } }

        public static string DoesntMatter { get { return ResourceManager.GetString("DoesntMatter", resourceCulture); } }

        public static string Downloading { get { return ResourceManager.GetString("Downloading", resourceCulture); } }

        public static string Duration { get { return ResourceManager.GetString("Duration", resourceCulture); } }

        public static string Dynamic { get { return ResourceManager.GetString("Dynamic", resourceCulture); } }

        public static string EdgeCaps { get { return ResourceManager.GetString("EdgeCaps", resourceCulture); } }

        public static string Edit { get { return ResourceManager.GetString("Edit", resourceCulture); } }

        public static string EditAliasesDotted { get { return ResourceManager.GetString("EditAliasesDotted", resourceCulture); } }

        public static string Editor { get { return ResourceManager.GetString("Editor", resourceCulture); } }

        public static string EditTemplate { get { return ResourceManager.GetString("EditTemplate", resourceCulture); } }

        public static string EnterKey { get { return ResourceManager.GetString("EnterKey", resourceCulture); } }

        public static string Example { get { return ResourceManager.GetString("Example", resourceCulture); } }

        public static string ExportAllHands { get { return ResourceManager.GetString("ExportAllHands", resourceCulture); } }

        public static string Exporting { get { return ResourceManager.GetString("Exporting", resourceCulture); } }

        public static string ExportRange { get { return ResourceManager.GetString("ExportRange", resourceCulture); } }

        public static string Expression { get { return ResourceManager.GetString("Expression", resourceCulture); } }

        public static string ExpressionStat { get { return ResourceManager.GetString("ExpressionStat", resourceCulture); } }

        public static string ExpressionStatDots { get { return ResourceManager.GetString("ExpressionStatDots", resourceCulture); } }

        public static string ExpressionStats { get { return ResourceManager.GetString("ExpressionStats", resourceCulture); } }

        public static string ExpressionStatsEditor { get { return ResourceManager.GetString("ExpressionStatsEditor", resourceCulture); } }

        public static string ExpressionString { get { return ResourceManager.GetString("ExpressionString", resourceCulture); } }

        public static string File { get { return ResourceManager.GetString("File", resourceCulture); } }

        public static string Filter { get { return ResourceManager.GetString("Filter", resourceCulture); } }

        public static string FilterDots { get { return ResourceManager.GetString("FilterDots", resourceCulture); } }

        public static string Filters { get { return ResourceManager.GetString("Filters", resourceCulture); } }

        public static string FiltersNaming { get { return ResourceManager.GetString("FiltersNaming", resourceCulture); } }

        public static string Fish { get { return ResourceManager.GetString("Fish", resourceCulture); } }

        public static string Folder { get { return ResourceManager.GetString("Folder", resourceCulture); } }

        public static string FolderWithSameNameExists { get { return ResourceManager.GetString("FolderWithSameNameExists", resourceCulture); } }

        public static string Fonts { get { return ResourceManager.GetString("Fonts", resourceCulture); } }

        public static string FontSize { get { return ResourceManager.GetString("FontSize", resourceCulture); } }

        public static string FontStyles { get { return ResourceManager.GetString("FontStyles", resourceCulture); } }

        public static string ForAllTime { get { return ResourceManager.GetString("ForAllTime", resourceCulture); } }

        public static string FourOrMore { get { return ResourceManager.GetString("FourOrMore", resourceCulture); } }

        public static string GameType { get { return ResourceManager.GetString("GameType", resourceCulture); } }

        public static string General { get { return ResourceManager.GetString("General", resourceCulture); } }

        public static string GetLink { get { return ResourceManager.GetString("GetLink", resourceCulture); } }

        public static string Group { get { return ResourceManager.GetString("Group", resourceCulture); } }

        public static string Groups { get { return ResourceManager.GetString("Groups", resourceCulture); } }

        public static string Hand { get { return ResourceManager.GetString("Hand", resourceCulture); } }

        public static string HandDetails { get { return ResourceManager.GetString("HandDetails", resourceCulture); } }

        public static string PribeVexs { get { return ResourceManager.GetString("PribeVexs", resourceCulture); } }

        public static string Hands { get { return ResourceManager.GetString("Hands", resourceCulture); } }

        public static string HandsPerHourLong { get { return ResourceManager.GetString("HandsPerHourLong", resourceCulture); } }

        public static string HandStrength { get { return ResourceManager.GetString("HandStrength", resourceCulture); } }

        public static string Help { get { return ResourceManager.GetString("Help", resourceCulture); } }

        public static string HideOnHotKey { get { return ResourceManager.GetString("HideOnHotKey", resourceCulture); } }

        public static string Host { get { return ResourceManager.GetString("Host", resourceCulture); } }

        public static string HotKey { get { return ResourceManager.GetString("HotKey", resourceCulture); } }

        public static string hours { get { return ResourceManager.GetString("hours", resourceCulture); } }

        public static string HoursAbbreviation { get { return ResourceManager.GetString("HoursAbbreviation", resourceCulture); } }

        public static string Hud { get { return ResourceManager.GetString("Hud", resourceCulture); } }

        public static string Image { get { return ResourceManager.GetString("Image", resourceCulture); } }

        public static string Import { get { return ResourceManager.GetString("Import", resourceCulture); } }

        public static string ImportHandsFirst { get { return ResourceManager.GetString("ImportHandsFirst", resourceCulture); } }

        public static string Infinity { get { return ResourceManager.GetString("Infinity", resourceCulture); } }

        public static string Info { get { return ResourceManager.GetString("Info", resourceCulture); } }

        public static string Initial { get { return ResourceManager.GetString("Initial", resourceCulture); } }

        public static string InPosition { get { return ResourceManager.GetString("InPosition", resourceCulture); } }

        public static string Insert { get { return ResourceManager.GetString("Insert", resourceCulture); } }

        public static string Install { get { return ResourceManager.GetString("Install", resourceCulture); } }

        public static string Invert { get { return ResourceManager.GetString("Invert", resourceCulture); } }

        public static string JustClone { get { return ResourceManager.GetString("JustClone", resourceCulture); } }

        public static string Last { get { return ResourceManager.GetString("Last", resourceCulture); } }

        public static string LastColors { get { return ResourceManager.GetString("LastColors", resourceCulture); } }

        public static string LastFilters { get { return ResourceManager.GetString("LastFilters", resourceCulture); } }

        public static string LastHandsDotted { get { return ResourceManager.GetString("LastHandsDotted", resourceCulture); } }

        public static string LastMonth { get { return ResourceManager.GetString("LastMonth", resourceCulture); } }

        public static string LastRoot { get { return ResourceManager.GetString("LastRoot", resourceCulture); } }

        public static string LastWeek { get { return ResourceManager.GetString("LastWeek", resourceCulture); } }

        public static string LastYear { get { return ResourceManager.GetString("LastYear", resourceCulture); } }

        public static string Length { get { return ResourceManager.GetString("Length", resourceCulture); } }

        public static string License { get { return ResourceManager.GetString("License", resourceCulture); } }

        public static string Load { get { return ResourceManager.GetString("Load", resourceCulture); } }

        public static string LoadFilter { get { return ResourceManager.GetString("LoadFilter", resourceCulture); } }

        public static string MainCurrency { get { return ResourceManager.GetString("MainCurrency", resourceCulture); } }

        public static string Maintainance { get { return ResourceManager.GetString("Maintainance", resourceCulture); } }

        public static string ManualEmulatorResolutionSetupRequired { get { return ResourceManager.GetString("ManualEmulatorResolutionSetupRequired", resourceCulture); } }

        public static string Mark { get { return ResourceManager.GetString("Mark", resourceCulture); } }

        public static string MaxLength { get { return ResourceManager.GetString("MaxLength", resourceCulture); } }

        public static string Merge { get { return ResourceManager.GetString("Merge", resourceCulture); } }

        public static string MinutesAbbreviation { get { return ResourceManager.GetString("MinutesAbbreviation", resourceCulture); } }

        public static string Month { get { return ResourceManager.GetString("Month", resourceCulture); } }

        public static string MonthRoot { get { return ResourceManager.GetString("MonthRoot", resourceCulture); } }

        public static string Months { get { return ResourceManager.GetString("Months", resourceCulture); } }

        public static string Name { get { return ResourceManager.GetString("Name", resourceCulture); } }

        public static string NewFolderCaps { get { return ResourceManager.GetString("NewFolderCaps", resourceCulture); } }

        public static string Nickname { get { return ResourceManager.GetString("Nickname", resourceCulture); } }

        public static string No { get { return ResourceManager.GetString("No", resourceCulture); } }

        public static string NoBorder { get { return ResourceManager.GetString("NoBorder", resourceCulture); } }

        public static string NoData { get { return ResourceManager.GetString("NoData", resourceCulture); } }

        public static string Not { get { return ResourceManager.GetString("Not", resourceCulture); } }

        public static string NoteHandCaps { get { return ResourceManager.GetString("NoteHandCaps", resourceCulture); } }

        public static string NoText { get { return ResourceManager.GetString("NoText", resourceCulture); } }

        public static string NotFound { get { return ResourceManager.GetString("NotFound", resourceCulture); } }

        public static string OneYear { get { return ResourceManager.GetString("OneYear", resourceCulture); } }

        public static string OnlyHandsWithShowdown { get { return ResourceManager.GetString("OnlyHandsWithShowdown", resourceCulture); } }

        public static string Opacity { get { return ResourceManager.GetString("Opacity", resourceCulture); } }

        public static string Open { get { return ResourceManager.GetString("Open", resourceCulture); } }

        public static string Options { get { return ResourceManager.GetString("Options", resourceCulture); } }

        public static string Or { get { return ResourceManager.GetString("Or", resourceCulture); } }

        public static string OrCaps { get { return ResourceManager.GetString("OrCaps", resourceCulture); } }

        public static string OutOfPosition { get { return ResourceManager.GetString("OutOfPosition", resourceCulture); } }

        public static string Overwrite { get { return ResourceManager.GetString("Overwrite", resourceCulture); } }

        public static string Password { get { return ResourceManager.GetString("Password", resourceCulture); } }

        public static string Paste { get { return ResourceManager.GetString("Paste", resourceCulture); } }

        public static string PasteTab { get { return ResourceManager.GetString("PasteTab", resourceCulture); } }

        public static string Path { get { return ResourceManager.GetString("Path", resourceCulture); } }

        public static string Pause { get { return ResourceManager.GetString("Pause", resourceCulture); } }

        public static string Place { get { return ResourceManager.GetString("Place", resourceCulture); } }

        public static string PleaseBePatientSeveralMin { get { return ResourceManager.GetString("PleaseBePatientSeveralMin", resourceCulture); } }

        public static string PlusFolder { get { return ResourceManager.GetString("PlusFolder", resourceCulture); } }

        public static string PlusLabel { get { return ResourceManager.GetString("PlusLabel", resourceCulture); } }

        public static string PlusQuickNote { get { return ResourceManager.GetString("PlusQuickNote", resourceCulture); } }

        public static string Popup { get { return ResourceManager.GetString("Popup", resourceCulture); } }

        public static string PopupProfile { get { return ResourceManager.GetString("PopupProfile", resourceCulture); } }

        public static string Port { get { return ResourceManager.GetString("Port", resourceCulture); } }

        public static string PostflopGroups { get { return ResourceManager.GetString("PostflopGroups", resourceCulture); } }

        public static string PreflopRange { get { return ResourceManager.GetString("PreflopRange", resourceCulture); } }

        public static string Preview { get { return ResourceManager.GetString("Preview", resourceCulture); } }

        public static string Properties { get { return ResourceManager.GetString("Properties", resourceCulture); } }

        public static string Purchase { get { return ResourceManager.GetString("Purchase", resourceCulture); } }

        public static string QuickNoteCaps { get { return ResourceManager.GetString("QuickNoteCaps", resourceCulture); } }

        public static string RangeReport { get { return ResourceManager.GetString("RangeReport", resourceCulture); } }

        public static string RangeTo { get { return ResourceManager.GetString("RangeTo", resourceCulture); } }

        public static string Rebuild { get { return ResourceManager.GetString("Rebuild", resourceCulture); } }

        public static string RecentColors { get { return ResourceManager.GetString("RecentColors", resourceCulture); } }

        public static string Redo { get { return ResourceManager.GetString("Redo", resourceCulture); } }

        public static string Refresh { get { return ResourceManager.GetString("Refresh", resourceCulture); } }

        public static string RefreshUpper { get { return ResourceManager.GetString("RefreshUpper", resourceCulture); } }

        public static string Reg { get { return ResourceManager.GetString("Reg", resourceCulture); } }

        public static string Register { get { return ResourceManager.GetString("Register", resourceCulture); } }

        public static string Remove { get { return ResourceManager.GetString("Remove", resourceCulture); } }

        public static string RemoveFromList { get { return ResourceManager.GetString("RemoveFromList", resourceCulture); } }

        public static string Rename { get { return ResourceManager.GetString("Rename", resourceCulture); } }

        public static string Replayer { get { return ResourceManager.GetString("Replayer", resourceCulture); } }

        public static string Report { get { return ResourceManager.GetString("Report", resourceCulture); } }

        public static string Reports { get { return ResourceManager.GetString("Reports", resourceCulture); } }

        public static string Reset { get { return ResourceManager.GetString("Reset", resourceCulture); } }

        public static string Result { get { return ResourceManager.GetString("Result", resourceCulture); } }

        public static string SafeShutDown { get { return ResourceManager.GetString("SafeShutDown", resourceCulture); } }

        public static string Save { get { return ResourceManager.GetString("Save", resourceCulture); } }

        public static string SaveAs { get { return ResourceManager.GetString("SaveAs", resourceCulture); } }

        public static string SaveFilter { get { return ResourceManager.GetString("SaveFilter", resourceCulture); } }

        public static string SaveFilterAs { get { return ResourceManager.GetString("SaveFilterAs", resourceCulture); } }

        public static string SaveInto { get { return ResourceManager.GetString("SaveInto", resourceCulture); } }

        public static string SavingStatsIntoDatabase { get { return ResourceManager.GetString("SavingStatsIntoDatabase", resourceCulture); } }

        public static string sd { get { return ResourceManager.GetString("sd", resourceCulture); } }

        public static string Search { get { return ResourceManager.GetString("Search", resourceCulture); } }

        public static string SearchDotted { get { return ResourceManager.GetString("SearchDotted", resourceCulture); } }

        public static string SelectAll { get { return ResourceManager.GetString("SelectAll", resourceCulture); } }

        public static string SelectedFilter { get { return ResourceManager.GetString("SelectedFilter", resourceCulture); } }

        public static string SelectPlayerDotted { get { return ResourceManager.GetString("SelectPlayerDotted", resourceCulture); } }

        public static string Sessions { get { return ResourceManager.GetString("Sessions", resourceCulture); } }

        public static string Settings { get { return ResourceManager.GetString("Settings", resourceCulture); } }

        public static string SettingsWraped { get { return ResourceManager.GetString("SettingsWraped", resourceCulture); } }

        public static string ShowHandsOnCurrentTable { get { return ResourceManager.GetString("ShowHandsOnCurrentTable", resourceCulture); } }

        public static string ShowHerosStats { get { return ResourceManager.GetString("ShowHerosStats", resourceCulture); } }

        public static string ShowOnHotKey { get { return ResourceManager.GetString("ShowOnHotKey", resourceCulture); } }

        public static string SixMonths { get { return ResourceManager.GetString("SixMonths", resourceCulture); } }

        public static string Size { get { return ResourceManager.GetString("Size", resourceCulture); } }

        public static string SorryForInconvinience { get { return ResourceManager.GetString("SorryForInconvinience", resourceCulture); } }

        public static string SpecificDates { get { return ResourceManager.GetString("SpecificDates", resourceCulture); } }

        public static string StandartColors { get { return ResourceManager.GetString("StandartColors", resourceCulture); } }

        public static string Start { get { return ResourceManager.GetString("Start", resourceCulture); } }

        public static string Stat { get { return ResourceManager.GetString("Stat", resourceCulture); } }

        public static string Statistics { get { return ResourceManager.GetString("Statistics", resourceCulture); } }

        public static string Stats { get { return ResourceManager.GetString("Stats", resourceCulture); } }

        public static string StatsEditor { get { return ResourceManager.GetString("StatsEditor", resourceCulture); } }

        public static string Stop { get { return ResourceManager.GetString("Stop", resourceCulture); } }

        public static string Style { get { return ResourceManager.GetString("Style", resourceCulture); } }

        public static string Summary { get { return ResourceManager.GetString("Summary", resourceCulture); } }

        public static string SummaryCaps { get { return ResourceManager.GetString("SummaryCaps", resourceCulture); } }

        public static string SwitchGameType { get { return ResourceManager.GetString("SwitchGameType", resourceCulture); } }

        public static string SwitchProfile { get { return ResourceManager.GetString("SwitchProfile", resourceCulture); } }

        public static string SwitchTo3maxPlus { get { return ResourceManager.GetString("SwitchTo3maxPlus", resourceCulture); } }

        public static string SwitchToHu { get { return ResourceManager.GetString("SwitchToHu", resourceCulture); } }

        public static string Syntax { get { return ResourceManager.GetString("Syntax", resourceCulture); } }

        public static string System { get { return ResourceManager.GetString("System", resourceCulture); } }

        public static string Table { get { return ResourceManager.GetString("Table", resourceCulture); } }

        public static string TableUpper { get { return ResourceManager.GetString("TableUpper", resourceCulture); } }

        public static string Templates { get { return ResourceManager.GetString("Templates", resourceCulture); } }

        public static string Test { get { return ResourceManager.GetString("Test", resourceCulture); } }

        public static string TestCaps { get { return ResourceManager.GetString("TestCaps", resourceCulture); } }

        public static string Text { get { return ResourceManager.GetString("Text", resourceCulture); } }

        public static string Theme { get { return ResourceManager.GetString("Theme", resourceCulture); } }

        public static string Thickness { get { return ResourceManager.GetString("Thickness", resourceCulture); } }

        public static string ThisMonth { get { return ResourceManager.GetString("ThisMonth", resourceCulture); } }

        public static string ThisWeek { get { return ResourceManager.GetString("ThisWeek", resourceCulture); } }

        public static string ThisYear { get { return ResourceManager.GetString("ThisYear", resourceCulture); } }

        public static string Three { get { return ResourceManager.GetString("Three", resourceCulture); } }

        public static string ThreeMonths { get { return ResourceManager.GetString("ThreeMonths", resourceCulture); } }

        public static string Today { get { return ResourceManager.GetString("Today", resourceCulture); } }

        public static string Total { get { return ResourceManager.GetString("Total", resourceCulture); } }

        public static string Transparent { get { return ResourceManager.GetString("Transparent", resourceCulture); } }

        public static string Two { get { return ResourceManager.GetString("Two", resourceCulture); } }

        public static string Undefined { get { return ResourceManager.GetString("Undefined", resourceCulture); } }

        public static string Undo { get { return ResourceManager.GetString("Undo", resourceCulture); } }

        public static string Unmark { get { return ResourceManager.GetString("Unmark", resourceCulture); } }

        public static string Unmerge { get { return ResourceManager.GetString("Unmerge", resourceCulture); } }

        public static string UnselectAll { get { return ResourceManager.GetString("UnselectAll", resourceCulture); } }

        public static string Update { get { return ResourceManager.GetString("Update", resourceCulture); } }

        public static string Username { get { return ResourceManager.GetString("Username", resourceCulture); } }

        public static string Verify { get { return ResourceManager.GetString("Verify", resourceCulture); } }

        public static string Vertical { get { return ResourceManager.GetString("Vertical", resourceCulture); } }

        public static string WhatsNew { get { return ResourceManager.GetString("WhatsNew", resourceCulture); } }

        public static string Why { get { return ResourceManager.GetString("Why", resourceCulture); } }

        public static string XAxis { get { return ResourceManager.GetString("XAxis", resourceCulture); } }

        public static string YAxis { get { return ResourceManager.GetString("YAxis", resourceCulture); } }

        public static string Yes { get { return ResourceManager.GetString("Yes", resourceCulture); } }

        public static string Yesterday { get { return ResourceManager.GetString("Yesterday", resourceCulture); } }

        public static string YouCantDeleteBase { get { return ResourceManager.GetString("YouCantDeleteBase", resourceCulture); } }
    }
}
