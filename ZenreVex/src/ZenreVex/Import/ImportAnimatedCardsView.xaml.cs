using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.Import
{
	/// <summary>
	/// The main window's import: chooses hand-history files and imports them through its
	/// ImportViewModel, then shows what the import counted.
	/// </summary>
	public partial class ImportAnimatedCardsView : UserControl
	{
		public ImportAnimatedCardsView()
		{
			InitializeComponent();
		}

		private ImportViewModel ViewModel => (ImportViewModel) DataContext;

		private async void ImportButton_Click(object sender, RoutedEventArgs e)
		{
			var files = Workflow.Get<IFileDialogs>().ChooseFiles();
			if (files.Count == 0 || ViewModel.IsRunning)
				return;

			ImportButton.IsEnabled = false;
			StatusText.Text = $"Importing {files.Count} files…";
			try
			{
				await ViewModel.ImportFilesAsync(files);
				var observer = ViewModel.Observer;
				StatusText.Text = $"{observer.HandsProcessedCount} hands, {observer.DuplicatesCount} duplicates, {observer.ErrorsCount} errors";
			}
			finally
			{
				ImportButton.IsEnabled = true;
			}
		}

		private void StopButton_Click(object sender, RoutedEventArgs e) => ViewModel.Stop();
	}
}
