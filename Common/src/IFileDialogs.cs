using System.Collections.Generic;

namespace Common {
	/// <summary>
	/// Cancel results differ. ChooseDirectory and ChooseFileToSave return null, while ChooseFiles
	/// returns an empty list, so check each accordingly.
	/// </summary>
	public interface IFileDialogs {
		/// <summary>
		/// Show windows directory picker dialog.
		/// </summary>
		/// <param name="initialDirectory">path to directory where dialog will be positioned</param>
		/// <returns>choosen directory or null</returns>
		string ChooseDirectory(string initialDirectory = null);

		/// <summary>
		/// Show windows file chooser dialog.
		/// </summary>
		/// <returns>choosen files or empty list</returns>
		List<string> ChooseFiles(bool multiSelect = true, string filter = null);

		/// <summary>
		/// Show save file choose dialog.
		/// </summary>
		/// <param name="defDir">Default path where dialog will be opened</param>
		/// <param name="extension">Optional file extension that could be fixed</param>
		/// <returns>file path or <c>null</c> if user canceled saving</returns>
		string ChooseFileToSave(string defDir, string extension = null);
	}
}
