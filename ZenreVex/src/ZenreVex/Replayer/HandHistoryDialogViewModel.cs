/*
 * Backs a dialog where the user pastes a hand history. OK on blank text closes the dialog
 * successfully with a null result. OK on other text closes it with that text once it parses into a
 * hand. If parsing returns null or throws, an error message is shown and the dialog stays open.
 * Cancel only raises DialogCanceled.
 */
using System;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using HandModels;

namespace ZenreVex.Replayer
{
    public class HandHistoryDialogViewModel : ObservableObject, IDialogViewModel<string>
    {
        private string _handHistory;

        public event Action DialogSuccess;
        public event Action DialogCanceled;
        public string DialogResult { get; set; }

        public string HandHistory
        {
            get { return _handHistory; }
            set
            {
                _handHistory = value;
                RaisePropertyChanged("HandHistory");
            }
        }

        /// <summary>
        /// Each read of the property builds a new RelayCommand around OnOk.
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(OnOk); }
        }

        private void OnOk()
        {
            // hand stays null on blank input, on a null parse and on an exception, so the success
            // branch below runs only after a real parse.
            HandRecord hand = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(HandHistory))
                {
                    hand = HandRecord.Parse(HandHistory, null, null, null, false);
                    if (hand == null)
                    {
                        Workflow.Get<IMessageDialogService>().ShowOkDialog("Parsing error");
                    }
                }
                else
                {
                    DialogResult = null;
                    DialogSuccess();
                }
            }
            catch (Exception e)
            {
                // The exception is logged and the user sees the same message as for a null parse.
                LogSessions.Replayer.LogException("Can't parse handhistory given by user", e);
                Workflow.Get<IMessageDialogService>().ShowOkDialog("Parsing error");
            }
            if (hand != null)
            {
                // The result handed back is the raw pasted text, not the parsed HandRecord.
                DialogResult = HandHistory;
                DialogSuccess();
            }
        }

        public ICommand CancelCommand
        {
            get { return new RelayCommand(OnCancel); }
        }

        private void OnCancel()
        {
            DialogCanceled();
        }
    }
}
