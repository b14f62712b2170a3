using System;
using Common;

namespace CalsaLia
{
    /// <summary>
    /// What the critical error dialog shows: the notice that the program must close, and the
    /// exception that caused it.
    /// </summary>
    public class CriticalErrorDialogViewModel : ObservableObject
    {
        public CriticalErrorDialogViewModel(Exception exception)
        {
            Message = ZenreVex.Properties.Common.CriticalError;
            Details = exception?.ToString();
        }

        public string Message { get; }

        public string Details { get; }
    }
}
