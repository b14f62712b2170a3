using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using Microsoft.Win32;

namespace ZenreVex.DataView.Services
{
    /// <summary>
    /// The Windows file dialogs behind IFileDialogs: the WPF open and save dialogs, and the
    /// Windows Forms folder browser for directories.
    /// </summary>
    public class FileDialogs : IFileDialogs
    {
        public string ChooseDirectory(string initialDirectory = null)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (initialDirectory != null && Directory.Exists(initialDirectory))
                    dialog.SelectedPath = initialDirectory;

                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : null;
            }
        }

        public List<string> ChooseFiles(bool multiSelect = true, string filter = null)
        {
            var dialog = new OpenFileDialog { Multiselect = multiSelect };
            if (filter != null)
                dialog.Filter = filter;

            return dialog.ShowDialog() == true ? dialog.FileNames.ToList() : new List<string>();
        }

        public string ChooseFileToSave(string defDir, string extension = null)
        {
            var dialog = new SaveFileDialog();
            // Callers may hand the current file instead of a directory: the dialog then opens
            // beside it with its name filled in.
            if (defDir != null && Directory.Exists(defDir))
                dialog.InitialDirectory = defDir;
            else if (defDir != null && File.Exists(defDir))
            {
                dialog.InitialDirectory = Path.GetDirectoryName(defDir);
                dialog.FileName = Path.GetFileName(defDir);
            }
            if (extension != null)
            {
                var ext = extension.TrimStart('.');
                dialog.DefaultExt = ext;
                dialog.AddExtension = true;
                dialog.Filter = $"*.{ext}|*.{ext}";
            }

            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
