namespace ZenreVex.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class MainWindow {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MainWindow() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZenreVex.Properties.MainWindow", typeof(MainWindow).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        
        /// <summary>
        ///   Looks up a localized string similar to Import is running or editors are open. Are you sure you want to close the application?.
        /// </summary>
        public static string AreYouSureYouWantCloseApp {
            get {
                return ResourceManager.GetString("AreYouSureYouWantCloseApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Building stats.
        /// </summary>
        public static string BuildStatsOperationDescription {
            get {
                return ResourceManager.GetString("BuildStatsOperationDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy numbers only.
        /// </summary>
        public static string CopyJustNumbers {
            get {
                return ResourceManager.GetString("CopyJustNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy range: one cell, one weight.
        /// </summary>
        public static string CopyOneCellOneWeight {
            get {
                return ResourceManager.GetString("CopyOneCellOneWeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy range: one color, one weight.
        /// </summary>
        public static string CopyOneColorOneWeight {
            get {
                return ResourceManager.GetString("CopyOneColorOneWeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy range for CardrunnersEV: one color, one weight.
        /// </summary>
        public static string CopyOneColorOneWeightCrev {
            get {
                return ResourceManager.GetString("CopyOneColorOneWeightCrev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to duplicate files.
        /// </summary>
        public static string DuplicateFiles {
            get {
                return ResourceManager.GetString("DuplicateFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to duplicates.
        /// </summary>
        public static string Duplicates {
            get {
                return ResourceManager.GetString("Duplicates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please restart the emulator to get the HUD.
        /// </summary>
        public static string EmulatorNeedRestart {
            get {
                return ResourceManager.GetString("EmulatorNeedRestart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to errors.
        /// </summary>
        public static string ErrorsImported {
            get {
                return ResourceManager.GetString("ErrorsImported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to files.
        /// </summary>
        public static string Files {
            get {
                return ResourceManager.GetString("Files", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to hands.
        /// </summary>
        public static string Hands {
            get {
                return ResourceManager.GetString("Hands", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to hands/s.
        /// </summary>
        public static string HandsPerSecond {
            get {
                return ResourceManager.GetString("HandsPerSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to outdated.
        /// </summary>
        public static string OutDated {
            get {
                return ResourceManager.GetString("OutDated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Range Research is not available with your license..
        /// </summary>
        public static string RangeResearchLicenseMsg {
            get {
                return ResourceManager.GetString("RangeResearchLicenseMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving stats into the database.
        /// </summary>
        public static string SavingStatsIntoDatabase {
            get {
                return ResourceManager.GetString("SavingStatsIntoDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please reopen the table to get the HUD.
        /// </summary>
        public static string TableNeedReopen {
            get {
                return ResourceManager.GetString("TableNeedReopen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to tournament summaries imported.
        /// </summary>
        public static string TournamentSummariesImported {
            get {
                return ResourceManager.GetString("TournamentSummariesImported", resourceCulture);
            }
        }
    }
}
