namespace ZenreVex.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class RangeResearch {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RangeResearch() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZenreVex.Properties.RangeResearch", typeof(RangeResearch).Assembly);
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
        ///   Looks up a localized string similar to Building data.
        /// </summary>
        public static string BuildingData {
            get {
                return ResourceManager.GetString("BuildingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculating statistics.
        /// </summary>
        public static string CalculatingStatistics {
            get {
                return ResourceManager.GetString("CalculatingStatistics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finding players.
        /// </summary>
        public static string FindingPlayers {
            get {
                return ResourceManager.GetString("FindingPlayers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to hands processed.
        /// </summary>
        public static string HandsProcessed {
            get {
                return ResourceManager.GetString("HandsProcessed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to players found.
        /// </summary>
        public static string PlayersFound {
            get {
                return ResourceManager.GetString("PlayersFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to players loaded.
        /// </summary>
        public static string PlayersLoaded {
            get {
                return ResourceManager.GetString("PlayersLoaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving results.
        /// </summary>
        public static string SavingResults {
            get {
                return ResourceManager.GetString("SavingResults", resourceCulture);
            }
        }
    }
}
