/*
 * Bindable editor for the four logging switches of ConfigLogging. SetModel copies each flag into a
 * property that raises PropertyChanged, and GetModel writes the properties back into the given
 * model and returns it.
 */
using Common;

namespace ZenreVex.Config
{
    public class ConfigLogginViewModel : ConfigViewModelBase<ConfigLogging>
    {
        /// <summary>
        /// setModel and parent are passed unchanged to ConfigViewModelBase.
        /// </summary>
        public ConfigLogginViewModel(ConfigLogging model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        { }

        /// <summary>
        /// Edits made through the properties reach a ConfigLogging only when GetModel is called
        /// with it.
        /// </summary>
        public override void SetModel(ConfigLogging model)
        {
            EnableHudLogging = model.EnableHudLogging;
            EnableAutoImportLogging = model.EnableAutoImportLogging;
            EnableDatabaseLogging = model.EnableDatabaseLogging;
            IsPokerMasterLoggingEnabled = model.IsPokerMasterLoggingEnabled;
        }

        /// <summary>
        /// The instance passed in is changed in place and returned; only these four fields are
        /// written.
        /// </summary>
        public override ConfigLogging GetModel(ConfigLogging model)
        {
            model.EnableHudLogging = EnableHudLogging;
            model.EnableAutoImportLogging = EnableAutoImportLogging;
            model.EnableDatabaseLogging = EnableDatabaseLogging;
            model.IsPokerMasterLoggingEnabled = IsPokerMasterLoggingEnabled;

            return model;
        }

        private bool _EnableHudLogging;
        /// <summary>
        /// Each setter raises PropertyChanged on every assignment, even when the value is
        /// unchanged, so bound controls refresh each time.
        /// </summary>
        public bool EnableHudLogging
        {
            get { return _EnableHudLogging; }
            set { _EnableHudLogging = value; RaisePropertyChanged("EnableHudLogging"); }
        }

        private bool _EnableAutoImportLogging;
        public bool EnableAutoImportLogging
        {
            get { return _EnableAutoImportLogging; }
            set { _EnableAutoImportLogging = value; RaisePropertyChanged("EnableAutoImportLogging"); }
        }

        private bool _EnableDatabaseLogging;
        public bool EnableDatabaseLogging
        {
            get { return _EnableDatabaseLogging; }
            set { _EnableDatabaseLogging = value; RaisePropertyChanged("EnableDatabaseLogging"); }
        }

        private bool _IsPokerMasterLoggingEnabled;
        public bool IsPokerMasterLoggingEnabled
        {
            get { return _IsPokerMasterLoggingEnabled; }
            set { _IsPokerMasterLoggingEnabled = value; RaisePropertyChanged("IsPokerMasterLoggingEnabled"); }
        }
    }
}
