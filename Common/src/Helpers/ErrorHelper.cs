/*
 * Runs an action; on any exception, shows the given text plus the exception message.
 */
using System;
using System.Windows;

namespace Common.Helpers {
	public class ErrorHelper {
		public static void TryOrShowError(Action action, string errorMessage) {
			try { action(); } catch (Exception ex) { MessageBox.Show(errorMessage + "\nInternal Error: " + ex.Message); }
		}
	}
}
