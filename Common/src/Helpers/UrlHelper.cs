/*
 * Starts explorer.exe on a link; if that throws, a message box names the link to open manually.
 */
using Gurock.SmartInspect;

namespace Common.Helpers {
	public static class UrlHelper {
		public static void OpenUrl(string link, Session log = null) {
			ErrorHelper.TryOrShowError(() => ExternalExeHelper.StartProcessOrLog("explorer.exe", link, log), "Can't open explorer. Please go to " + link + " manually.");
		}
	}
}
