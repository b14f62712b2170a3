namespace Common.Helpers
{
	/// <summary>
	/// Filters for the file pickers (IFileDialogs.ChooseFiles), in the "label|patterns" form of the
	/// Windows file dialogs.
	/// </summary>
	public static class FileDialogHelper
	{
		public const string ImageFilter = "Images (*.png;*.jpg;*.jpeg;*.bmp;*.gif)|*.png;*.jpg;*.jpeg;*.bmp;*.gif";
	}
}
