using System.Windows;
using Common;

namespace CalsaLia
{
    /// <summary>
    /// The program's message boxes, registered in Workflow at startup as IMessageDialogService.
    /// </summary>
    public class MessageDialogService : IMessageDialogService
    {
        private const string Caption = "CalsaLia";

        public MessageBoxResult ShowYesNoCancelDialog(string msg, bool isWarning = false)
        {
            return MessageBox.Show(msg, Caption, MessageBoxButton.YesNoCancel, isWarning ? MessageBoxImage.Warning : MessageBoxImage.Question);
        }

        public MessageBoxResult ShowYesNoDialog(string msg)
        {
            return MessageBox.Show(msg, Caption, MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        public void ShowOkDialog(string msg)
        {
            MessageBox.Show(msg, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
