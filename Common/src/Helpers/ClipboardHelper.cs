/*
 * Copies and reads clipboard text; copy failures show the exception text in a message box.
 */
using System.Windows;

namespace Common.Helpers {
	public class ClipboardHelper {
		public static void Copy(string text) {
			try { Clipboard.SetText(text); } catch (System.Exception ex) { MessageBox.Show(ex.ToString()); }
		}

		public static string ExtractString() {
			return Clipboard.GetText();
		}
	}
}
