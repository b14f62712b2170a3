namespace ZenreVex.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class PopupHudEditor {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PopupHudEditor() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZenreVex.Properties.PopupHudEditor", typeof(PopupHudEditor).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ActsOnPreflop {
            get {
                return ResourceManager.GetString("ActsOnPreflop", resourceCulture);
            }
        }
        
        public static string AddColumn {
            get {
                return ResourceManager.GetString("AddColumn", resourceCulture);
            }
        }
        
        public static string AddFilter {
            get {
                return ResourceManager.GetString("AddFilter", resourceCulture);
            }
        }
        
        public static string AddHandsCommand {
            get {
                return ResourceManager.GetString("AddHandsCommand", resourceCulture);
            }
        }
        
        public static string AddHandsContainer {
            get {
                return ResourceManager.GetString("AddHandsContainer", resourceCulture);
            }
        }
        
        public static string AddNotesCommand {
            get {
                return ResourceManager.GetString("AddNotesCommand", resourceCulture);
            }
        }
        
        public static string AddNotesContainer {
            get {
                return ResourceManager.GetString("AddNotesContainer", resourceCulture);
            }
        }
        
        public static string AddPostflopDiagram {
            get {
                return ResourceManager.GetString("AddPostflopDiagram", resourceCulture);
            }
        }
        
        public static string AddPreflopDiagram {
            get {
                return ResourceManager.GetString("AddPreflopDiagram", resourceCulture);
            }
        }
        
        public static string AddPreflopDiagramCommand {
            get {
                return ResourceManager.GetString("AddPreflopDiagramCommand", resourceCulture);
            }
        }
        
        public static string AddRange {
            get {
                return ResourceManager.GetString("AddRange", resourceCulture);
            }
        }
        
        public static string AddRow {
            get {
                return ResourceManager.GetString("AddRow", resourceCulture);
            }
        }
        
        public static string AddTableCommand {
            get {
                return ResourceManager.GetString("AddTableCommand", resourceCulture);
            }
        }
        
        public static string AddTabs {
            get {
                return ResourceManager.GetString("AddTabs", resourceCulture);
            }
        }
        
        public static string AddTabsCommand {
            get {
                return ResourceManager.GetString("AddTabsCommand", resourceCulture);
            }
        }
        
        public static string AfterHero {
            get {
                return ResourceManager.GetString("AfterHero", resourceCulture);
            }
        }
        
        public static string Ante {
            get {
                return ResourceManager.GetString("Ante", resourceCulture);
            }
        }
        
        public static string ApplyDisplayConditions {
            get {
                return ResourceManager.GetString("ApplyDisplayConditions", resourceCulture);
            }
        }
        
        public static string AssignPopup {
            get {
                return ResourceManager.GetString("AssignPopup", resourceCulture);
            }
        }
        
        public static string BB {
            get {
                return ResourceManager.GetString("BB", resourceCulture);
            }
        }
        
        public static string BeforeHero {
            get {
                return ResourceManager.GetString("BeforeHero", resourceCulture);
            }
        }
        
        public static string ByTheFollowindString {
            get {
                return ResourceManager.GetString("ByTheFollowindString", resourceCulture);
            }
        }
        
        public static string Called3betDescription {
            get {
                return ResourceManager.GetString("Called3betDescription", resourceCulture);
            }
        }
        
        public static string CallOpenRaiseDescription {
            get {
                return ResourceManager.GetString("CallOpenRaiseDescription", resourceCulture);
            }
        }
        
        public static string CantBeEmpty {
            get {
                return ResourceManager.GetString("CantBeEmpty", resourceCulture);
            }
        }
        
        public static string CellCaps {
            get {
                return ResourceManager.GetString("CellCaps", resourceCulture);
            }
        }
        
        public static string CheckAllPositions {
            get {
                return ResourceManager.GetString("CheckAllPositions", resourceCulture);
            }
        }
        
        public static string Chipsum {
            get {
                return ResourceManager.GetString("Chipsum", resourceCulture);
            }
        }
        
        public static string CloneAndInsert {
            get {
                return ResourceManager.GetString("CloneAndInsert", resourceCulture);
            }
        }
        
        public static string CloneAndInsertFilter {
            get {
                return ResourceManager.GetString("CloneAndInsertFilter", resourceCulture);
            }
        }
        
        public static string CloneByCustomFilter {
            get {
                return ResourceManager.GetString("CloneByCustomFilter", resourceCulture);
            }
        }
        
        public static string CloneByParameters {
            get {
                return ResourceManager.GetString("CloneByParameters", resourceCulture);
            }
        }
        
        public static string CloneFilter {
            get {
                return ResourceManager.GetString("CloneFilter", resourceCulture);
            }
        }
        
        public static string CloneWithoutOverwrite {
            get {
                return ResourceManager.GetString("CloneWithoutOverwrite", resourceCulture);
            }
        }
        
        public static string ColorDependsOn {
            get {
                return ResourceManager.GetString("ColorDependsOn", resourceCulture);
            }
        }
        
        public static string ColorDependsOnToolTip {
            get {
                return ResourceManager.GetString("ColorDependsOnToolTip", resourceCulture);
            }
        }
        
        public static string ColorIntervals {
            get {
                return ResourceManager.GetString("ColorIntervals", resourceCulture);
            }
        }
        
        public static string ColorRanges {
            get {
                return ResourceManager.GetString("ColorRanges", resourceCulture);
            }
        }
        
        public static string ColorRangesDependsOnAnotherStat {
            get {
                return ResourceManager.GetString("ColorRangesDependsOnAnotherStat", resourceCulture);
            }
        }
        
        public static string ColorRangesDependsOnAnotherStatToolTip {
            get {
                return ResourceManager.GetString("ColorRangesDependsOnAnotherStatToolTip", resourceCulture);
            }
        }
        
        public static string Column {
            get {
                return ResourceManager.GetString("Column", resourceCulture);
            }
        }
        
        public static string ColumnLeft {
            get {
                return ResourceManager.GetString("ColumnLeft", resourceCulture);
            }
        }
        
        public static string ColumnRight {
            get {
                return ResourceManager.GetString("ColumnRight", resourceCulture);
            }
        }
        
        public static string Columns {
            get {
                return ResourceManager.GetString("Columns", resourceCulture);
            }
        }
        
        public static string CopyStyle {
            get {
                return ResourceManager.GetString("CopyStyle", resourceCulture);
            }
        }
        
        public static string CreateFilter {
            get {
                return ResourceManager.GetString("CreateFilter", resourceCulture);
            }
        }
        
        public static string CreateNewTable {
            get {
                return ResourceManager.GetString("CreateNewTable", resourceCulture);
            }
        }
        
        public static string CustomFilter {
            get {
                return ResourceManager.GetString("CustomFilter", resourceCulture);
            }
        }
        
        public static string DeleteColumn {
            get {
                return ResourceManager.GetString("DeleteColumn", resourceCulture);
            }
        }
        
        public static string DeleteFontTemplatePrompt {
            get {
                return ResourceManager.GetString("DeleteFontTemplatePrompt", resourceCulture);
            }
        }
        
        public static string DeleteRow {
            get {
                return ResourceManager.GetString("DeleteRow", resourceCulture);
            }
        }
        
        public static string Did3betDescription {
            get {
                return ResourceManager.GetString("Did3betDescription", resourceCulture);
            }
        }
        
        public static string DisplayAsTableInHud {
            get {
                return ResourceManager.GetString("DisplayAsTableInHud", resourceCulture);
            }
        }
        
        public static string DisplayConditionsCaps {
            get {
                return ResourceManager.GetString("DisplayConditionsCaps", resourceCulture);
            }
        }
        
        public static string DisplayOptionAllowedOnPokerStars {
            get {
                return ResourceManager.GetString("DisplayOptionAllowedOnPokerStars", resourceCulture);
            }
        }
        
        public static string DoNotShow {
            get {
                return ResourceManager.GetString("DoNotShow", resourceCulture);
            }
        }
        
        public static string DoNotShowInHud {
            get {
                return ResourceManager.GetString("DoNotShowInHud", resourceCulture);
            }
        }
        
        public static string DoNotShowInPopup {
            get {
                return ResourceManager.GetString("DoNotShowInPopup", resourceCulture);
            }
        }
        
        public static string DontShowWhenPlayerHits {
            get {
                return ResourceManager.GetString("DontShowWhenPlayerHits", resourceCulture);
            }
        }
        
        public static string EditFilter {
            get {
                return ResourceManager.GetString("EditFilter", resourceCulture);
            }
        }
        
        public static string EffInitialStackAmongNextPlayers {
            get {
                return ResourceManager.GetString("EffInitialStackAmongNextPlayers", resourceCulture);
            }
        }
        
        public static string EffInitialStacksize {
            get {
                return ResourceManager.GetString("EffInitialStacksize", resourceCulture);
            }
        }
        
        public static string EffInitialStackVsHero {
            get {
                return ResourceManager.GetString("EffInitialStackVsHero", resourceCulture);
            }
        }
        
        public static string EffStackOnFirstAction {
            get {
                return ResourceManager.GetString("EffStackOnFirstAction", resourceCulture);
            }
        }
        
        public static string EffStackOnFirstActionAmongVpiped {
            get {
                return ResourceManager.GetString("EffStackOnFirstActionAmongVpiped", resourceCulture);
            }
        }
        
        public static string HandHasNotStraddle {
            get {
                return ResourceManager.GetString("HandHasNotStraddle", resourceCulture);
            }
        }
        
        public static string HandHasStraddle {
            get {
                return ResourceManager.GetString("HandHasStraddle", resourceCulture);
            }
        }
        
        public static string Hands {
            get {
                return ResourceManager.GetString("Hands", resourceCulture);
            }
        }
        
        public static string HandsCaps {
            get {
                return ResourceManager.GetString("HandsCaps", resourceCulture);
            }
        }
        
        public static string HandsContainer {
            get {
                return ResourceManager.GetString("HandsContainer", resourceCulture);
            }
        }
        
        public static string HandsCounterDotted {
            get {
                return ResourceManager.GetString("HandsCounterDotted", resourceCulture);
            }
        }
        
        public static string HeroNotPostedStraddle {
            get {
                return ResourceManager.GetString("HeroNotPostedStraddle", resourceCulture);
            }
        }
        
        public static string HeroPostedStraddle {
            get {
                return ResourceManager.GetString("HeroPostedStraddle", resourceCulture);
            }
        }
        
        public static string HerosInitialStacksize {
            get {
                return ResourceManager.GetString("HerosInitialStacksize", resourceCulture);
            }
        }
        
        public static string HerosPosition {
            get {
                return ResourceManager.GetString("HerosPosition", resourceCulture);
            }
        }
        
        public static string HerosPositionsUpper {
            get {
                return ResourceManager.GetString("HerosPositionsUpper", resourceCulture);
            }
        }
        
        public static string HideIfHotKeyPressed {
            get {
                return ResourceManager.GetString("HideIfHotKeyPressed", resourceCulture);
            }
        }
        
        public static string HideIfHotKeyReleased {
            get {
                return ResourceManager.GetString("HideIfHotKeyReleased", resourceCulture);
            }
        }
        
        public static string HideWhenPlayerFolded {
            get {
                return ResourceManager.GetString("HideWhenPlayerFolded", resourceCulture);
            }
        }
        
        public static string HudEditor {
            get {
                return ResourceManager.GetString("HudEditor", resourceCulture);
            }
        }
        
        public static string HuOnFlop {
            get {
                return ResourceManager.GetString("HuOnFlop", resourceCulture);
            }
        }
        
        public static string InitialPlayers {
            get {
                return ResourceManager.GetString("InitialPlayers", resourceCulture);
            }
        }
        
        public static string InitialStacksize {
            get {
                return ResourceManager.GetString("InitialStacksize", resourceCulture);
            }
        }
        
        public static string InPosition {
            get {
                return ResourceManager.GetString("InPosition", resourceCulture);
            }
        }
        
        public static string InsertFilter {
            get {
                return ResourceManager.GetString("InsertFilter", resourceCulture);
            }
        }
        
        public static string IsAmongVpiped {
            get {
                return ResourceManager.GetString("IsAmongVpiped", resourceCulture);
            }
        }
        
        public static string IsFish {
            get {
                return ResourceManager.GetString("IsFish", resourceCulture);
            }
        }
        
        public static string IsHuOnFlop {
            get {
                return ResourceManager.GetString("IsHuOnFlop", resourceCulture);
            }
        }
        
        public static string IsInPositionToHero {
            get {
                return ResourceManager.GetString("IsInPositionToHero", resourceCulture);
            }
        }
        
        public static string IsInPositionToHeroPreflop {
            get {
                return ResourceManager.GetString("IsInPositionToHeroPreflop", resourceCulture);
            }
        }
        
        public static string IsNotPacific {
            get {
                return ResourceManager.GetString("IsNotPacific", resourceCulture);
            }
        }
        
        public static string IsOutOfPositionToHero {
            get {
                return ResourceManager.GetString("IsOutOfPositionToHero", resourceCulture);
            }
        }
        
        public static string IsOutOfPositionToHeroPreflop {
            get {
                return ResourceManager.GetString("IsOutOfPositionToHeroPreflop", resourceCulture);
            }
        }
        
        public static string IsPacific {
            get {
                return ResourceManager.GetString("IsPacific", resourceCulture);
            }
        }
        
        public static string IsPlayerDid3bet {
            get {
                return ResourceManager.GetString("IsPlayerDid3bet", resourceCulture);
            }
        }
        
        public static string IsPlayerDidCall3bet {
            get {
                return ResourceManager.GetString("IsPlayerDidCall3bet", resourceCulture);
            }
        }
        
        public static string IsPlayerDidCallOpenRaise {
            get {
                return ResourceManager.GetString("IsPlayerDidCallOpenRaise", resourceCulture);
            }
        }
        
        public static string IsPlayerDidOpenRaise {
            get {
                return ResourceManager.GetString("IsPlayerDidOpenRaise", resourceCulture);
            }
        }
        
        public static string IsReg {
            get {
                return ResourceManager.GetString("IsReg", resourceCulture);
            }
        }
        
        public static string IsTabsBottom {
            get {
                return ResourceManager.GetString("IsTabsBottom", resourceCulture);
            }
        }
        
        public static string IsTabsStandart {
            get {
                return ResourceManager.GetString("IsTabsStandart", resourceCulture);
            }
        }
        
        public static string IsTabsVertical {
            get {
                return ResourceManager.GetString("IsTabsVertical", resourceCulture);
            }
        }
        
        public static string IsZoom {
            get {
                return ResourceManager.GetString("IsZoom", resourceCulture);
            }
        }
        
        public static string MassApplyDisplayOptions {
            get {
                return ResourceManager.GetString("MassApplyDisplayOptions", resourceCulture);
            }
        }
        
        public static string MassClone {
            get {
                return ResourceManager.GetString("MassClone", resourceCulture);
            }
        }
        
        public static string MassCloneDots {
            get {
                return ResourceManager.GetString("MassCloneDots", resourceCulture);
            }
        }
        
        public static string MassCloneFilesTooLong {
            get {
                return ResourceManager.GetString("MassCloneFilesTooLong", resourceCulture);
            }
        }
        
        public static string MassCloneOverwriteFiltersDialogMsg {
            get {
                return ResourceManager.GetString("MassCloneOverwriteFiltersDialogMsg", resourceCulture);
            }
        }
        
        public static string MassReplaceDisplayOptions {
            get {
                return ResourceManager.GetString("MassReplaceDisplayOptions", resourceCulture);
            }
        }
        
        public static string Naming {
            get {
                return ResourceManager.GetString("Naming", resourceCulture);
            }
        }
        
        public static string NewTab {
            get {
                return ResourceManager.GetString("NewTab", resourceCulture);
            }
        }
        
        public static string NewTableCaps {
            get {
                return ResourceManager.GetString("NewTableCaps", resourceCulture);
            }
        }
        
        public static string NotesCaps {
            get {
                return ResourceManager.GetString("NotesCaps", resourceCulture);
            }
        }
        
        public static string NotesContainer {
            get {
                return ResourceManager.GetString("NotesContainer", resourceCulture);
            }
        }
        
        public static string NotesIcon {
            get {
                return ResourceManager.GetString("NotesIcon", resourceCulture);
            }
        }
        
        public static string NotPostedStraddle {
            get {
                return ResourceManager.GetString("NotPostedStraddle", resourceCulture);
            }
        }
        
        public static string OfTheFollowingFilters {
            get {
                return ResourceManager.GetString("OfTheFollowingFilters", resourceCulture);
            }
        }
        
        public static string OnActionInHand {
            get {
                return ResourceManager.GetString("OnActionInHand", resourceCulture);
            }
        }
        
        public static string OnHandStart {
            get {
                return ResourceManager.GetString("OnHandStart", resourceCulture);
            }
        }
        
        public static string OnPrefixEmpty {
            get {
                return ResourceManager.GetString("OnPrefixEmpty", resourceCulture);
            }
        }
        
        public static string OnSuffixEmpty {
            get {
                return ResourceManager.GetString("OnSuffixEmpty", resourceCulture);
            }
        }
        
        public static string OpenRaised {
            get {
                return ResourceManager.GetString("OpenRaised", resourceCulture);
            }
        }
        
        public static string OpenRaiseDescription {
            get {
                return ResourceManager.GetString("OpenRaiseDescription", resourceCulture);
            }
        }
        
        public static string PasteStyle {
            get {
                return ResourceManager.GetString("PasteStyle", resourceCulture);
            }
        }
        
        public static string PlayedOnPacific {
            get {
                return ResourceManager.GetString("PlayedOnPacific", resourceCulture);
            }
        }
        
        public static string PlayerCalled3bet {
            get {
                return ResourceManager.GetString("PlayerCalled3bet", resourceCulture);
            }
        }
        
        public static string PlayerDid3bet {
            get {
                return ResourceManager.GetString("PlayerDid3bet", resourceCulture);
            }
        }
        
        public static string PlayerDidCallOpenRaise {
            get {
                return ResourceManager.GetString("PlayerDidCallOpenRaise", resourceCulture);
            }
        }
        
        public static string PlayerDidOpenRaise {
            get {
                return ResourceManager.GetString("PlayerDidOpenRaise", resourceCulture);
            }
        }
        
        public static string PlayerNotPostedStraddle {
            get {
                return ResourceManager.GetString("PlayerNotPostedStraddle", resourceCulture);
            }
        }
        
        public static string PlayerPosition {
            get {
                return ResourceManager.GetString("PlayerPosition", resourceCulture);
            }
        }
        
        public static string PlayerPostedStraddle {
            get {
                return ResourceManager.GetString("PlayerPostedStraddle", resourceCulture);
            }
        }
        
        public static string PlayersEffStackOnFirstAction {
            get {
                return ResourceManager.GetString("PlayersEffStackOnFirstAction", resourceCulture);
            }
        }
        
        public static string PlayersLeft {
            get {
                return ResourceManager.GetString("PlayersLeft", resourceCulture);
            }
        }
        
        public static string PlayersPositionsUpper {
            get {
                return ResourceManager.GetString("PlayersPositionsUpper", resourceCulture);
            }
        }
        
        public static string PlayersPreflopAction {
            get {
                return ResourceManager.GetString("PlayersPreflopAction", resourceCulture);
            }
        }
        
        public static string PlayersStackOnFirstAction {
            get {
                return ResourceManager.GetString("PlayersStackOnFirstAction", resourceCulture);
            }
        }
        
        public static string PlusAddFilter {
            get {
                return ResourceManager.GetString("PlusAddFilter", resourceCulture);
            }
        }
        
        public static string PopupEditor {
            get {
                return ResourceManager.GetString("PopupEditor", resourceCulture);
            }
        }
        
        public static string PosflopDiagramCaps {
            get {
                return ResourceManager.GetString("PosflopDiagramCaps", resourceCulture);
            }
        }
        
        public static string PositionToHeroOnPostflop {
            get {
                return ResourceManager.GetString("PositionToHeroOnPostflop", resourceCulture);
            }
        }
        
        public static string PostedStraddle {
            get {
                return ResourceManager.GetString("PostedStraddle", resourceCulture);
            }
        }
        
        public static string PostflopDiagramCaps {
            get {
                return ResourceManager.GetString("PostflopDiagramCaps", resourceCulture);
            }
        }
        
        public static string PostflopDiagramDivideValueByWtsd {
            get {
                return ResourceManager.GetString("PostflopDiagramDivideValueByWtsd", resourceCulture);
            }
        }
        
        public static string PostflopDiagramIndicatorHasEqualSizes {
            get {
                return ResourceManager.GetString("PostflopDiagramIndicatorHasEqualSizes", resourceCulture);
            }
        }
        
        public static string PostflopDiagramShowHandsCount {
            get {
                return ResourceManager.GetString("PostflopDiagramShowHandsCount", resourceCulture);
            }
        }
        
        public static string PostflopDiagramShowPercents {
            get {
                return ResourceManager.GetString("PostflopDiagramShowPercents", resourceCulture);
            }
        }
        
        public static string PostflopDiagramShowWeakHandsPercent {
            get {
                return ResourceManager.GetString("PostflopDiagramShowWeakHandsPercent", resourceCulture);
            }
        }
        
        public static string Prefix {
            get {
                return ResourceManager.GetString("Prefix", resourceCulture);
            }
        }
        
        public static string PreflopDiagram {
            get {
                return ResourceManager.GetString("PreflopDiagram", resourceCulture);
            }
        }
        
        public static string PreflopDiagramCaps {
            get {
                return ResourceManager.GetString("PreflopDiagramCaps", resourceCulture);
            }
        }
        
        public static string Profile {
            get {
                return ResourceManager.GetString("Profile", resourceCulture);
            }
        }
        
        public static string RegOrFish {
            get {
                return ResourceManager.GetString("RegOrFish", resourceCulture);
            }
        }
        
        public static string ReplaceTheFollowingSubstring {
            get {
                return ResourceManager.GetString("ReplaceTheFollowingSubstring", resourceCulture);
            }
        }
        
        public static string Room {
            get {
                return ResourceManager.GetString("Room", resourceCulture);
            }
        }
        
        public static string Row {
            get {
                return ResourceManager.GetString("Row", resourceCulture);
            }
        }
        
        public static string RowAbove {
            get {
                return ResourceManager.GetString("RowAbove", resourceCulture);
            }
        }
        
        public static string RowBelow {
            get {
                return ResourceManager.GetString("RowBelow", resourceCulture);
            }
        }
        
        public static string Rows {
            get {
                return ResourceManager.GetString("Rows", resourceCulture);
            }
        }
        
        public static string SelectFilterTemplate {
            get {
                return ResourceManager.GetString("SelectFilterTemplate", resourceCulture);
            }
        }
        
        public static string SelectPopup {
            get {
                return ResourceManager.GetString("SelectPopup", resourceCulture);
            }
        }
        
        public static string ShowOn {
            get {
                return ResourceManager.GetString("ShowOn", resourceCulture);
            }
        }
        
        public static string ShowOnHero {
            get {
                return ResourceManager.GetString("ShowOnHero", resourceCulture);
            }
        }
        
        public static string ShowOnlyOnHero {
            get {
                return ResourceManager.GetString("ShowOnlyOnHero", resourceCulture);
            }
        }
        
        public static string ShowVsHeroInScopes {
            get {
                return ResourceManager.GetString("ShowVsHeroInScopes", resourceCulture);
            }
        }
        
        public static string ShowWhenPlayerFolded {
            get {
                return ResourceManager.GetString("ShowWhenPlayerFolded", resourceCulture);
            }
        }
        
        public static string ShowWhenPlayerHits {
            get {
                return ResourceManager.GetString("ShowWhenPlayerHits", resourceCulture);
            }
        }
        
        public static string SmallerTabs {
            get {
                return ResourceManager.GetString("SmallerTabs", resourceCulture);
            }
        }
        
        public static string StartWithAddingAnElement {
            get {
                return ResourceManager.GetString("StartWithAddingAnElement", resourceCulture);
            }
        }
        
        public static string StatCaps {
            get {
                return ResourceManager.GetString("StatCaps", resourceCulture);
            }
        }
        
        public static string StatRangesAppliedToLeftVillains {
            get {
                return ResourceManager.GetString("StatRangesAppliedToLeftVillains", resourceCulture);
            }
        }
        
        public static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }
        
        public static string SubstituteByVsHero {
            get {
                return ResourceManager.GetString("SubstituteByVsHero", resourceCulture);
            }
        }
        
        public static string Suffix {
            get {
                return ResourceManager.GetString("Suffix", resourceCulture);
            }
        }
        
        public static string Switch {
            get {
                return ResourceManager.GetString("Switch", resourceCulture);
            }
        }
        
        public static string Table {
            get {
                return ResourceManager.GetString("Table", resourceCulture);
            }
        }
        
        public static string TableCaps {
            get {
                return ResourceManager.GetString("TableCaps", resourceCulture);
            }
        }
        
        public static string Tabs {
            get {
                return ResourceManager.GetString("Tabs", resourceCulture);
            }
        }
        
        public static string TabsCaps {
            get {
                return ResourceManager.GetString("TabsCaps", resourceCulture);
            }
        }
        
        public static string TabsPlacement {
            get {
                return ResourceManager.GetString("TabsPlacement", resourceCulture);
            }
        }
        
        public static string UncheckAllPositions {
            get {
                return ResourceManager.GetString("UncheckAllPositions", resourceCulture);
            }
        }
        
        public static string VerticalTabs {
            get {
                return ResourceManager.GetString("VerticalTabs", resourceCulture);
            }
        }
        
        public static string VillainPosition {
            get {
                return ResourceManager.GetString("VillainPosition", resourceCulture);
            }
        }
        
        public static string WrongNamingRules {
            get {
                return ResourceManager.GetString("WrongNamingRules", resourceCulture);
            }
        }
    }
}
