/*
 * Shows yes/no/cancel, yes/no and OK dialogs; the first two return the choice.
 */
using System.Windows;

namespace Common {
	public interface IMessageDialogService {
		MessageBoxResult ShowYesNoCancelDialog(string msg, bool isWarning = false);
		MessageBoxResult ShowYesNoDialog(string msg);
		void ShowOkDialog(string msg);
	}
}
