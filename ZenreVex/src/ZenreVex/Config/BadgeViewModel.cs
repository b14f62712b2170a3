/*
 * Edits a badge in the configuration UI. SetModel copies a Badge into bindable properties and
 * child view models, and the user changes them through bindings and the two commands. GetModel
 * then writes the values back into a Badge. Background and BackgroundPicker share the background
 * colour and are kept in step by the picker's SelectedColorChanged event. A chosen image is copied
 * into Directories.Images, so the badge stores only a bare file name while ImagePath holds the
 * full local path.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using Common.Helpers;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    public class BadgeViewModel : MultiEntityViewModel<Badge>
    {
        public BadgeViewModel(Badge model)
            : base(model)
        {
            // Only the picker present at construction is wired here; a picker assigned later
            // through the BackgroundPicker setter does not update Background.
            BackgroundPicker.SelectedColorChanged += BackgroundPicker_SelectedColorChanged;
        }

        public override void SetModel(Badge model)
        {
            base.SetModel(model);

            // The full path is rebuilt from the stored file name, for example "gold.png" gives
            // Directories.Images followed by a backslash and "gold.png".
            ImagePath = Directories.Images + "\\" + model.ImageFileName;
            ImageFileName = model.ImageFileName;
            // Expression, Border and FontOptions are rebuilt as new view models on every call, so
            // bindings move to the new instances through their PropertyChanged notifications.
            Expression = new StatisticalExpressionViewModel(model.StatisticalExpression){ ShouldBeBoolean = true };
            Text = model.Text;
            Border = new BorderOptionsViewModel(model.Border);
            FontOptions = new FontOptionsViewModel(model.FontOptions);
            // Background is also assigned directly, so it matches the model whether or not setting
            // SelectedColor raises SelectedColorChanged.
            BackgroundPicker.SelectedColor = model.Background;
            Background = model.Background;
        }

        public override Badge GetModel(Badge model)
        {
            // The passed instance is filled in place and the same object is returned.
            base.GetModel(model);

            model.ImageFileName = ImageFileName;
            model.StatisticalExpression = Expression.GetModel();
            model.Text = Text;
            model.Border = Border.GetModel();
            model.Background = Background;
            model.FontOptions = FontOptions.GetModel();
            // IsText is derived, not edited: a null, empty or whitespace-only Text such as "  "
            // gives false, and any visible character gives true.
            model.IsText = !string.IsNullOrWhiteSpace(Text);

            return model;
        }

        private string _ImagePath;
        public string ImagePath
        {
            get { return _ImagePath; }
            set { _ImagePath = value; RaisePropertyChanged("ImagePath"); }
        }

        private string _ImageFileName;
        public string ImageFileName
        {
            get { return _ImageFileName; }
            set { _ImageFileName = value; RaisePropertyChanged("ImageFileName"); }
        }

        private StatisticalExpressionViewModel _Expression;
        public StatisticalExpressionViewModel Expression
        {
            get { return _Expression; }
            set { _Expression = value; RaisePropertyChanged("Expression"); }
        }

        private string _Text;
        public string Text
        {
            get { return _Text; }
            set { _Text = value; RaisePropertyChanged("Text"); }
        }

        private ColorPickerViewModel _BorderBrushPicker = new ColorPickerViewModel();
        public ColorPickerViewModel BorderBrushPicker
        {
            get { return _BorderBrushPicker; }
            set { _BorderBrushPicker = value; RaisePropertyChanged("BorderBrushPicker"); }
        }

        private string _Background;
        public string Background
        {
            get { return _Background; }
            set { _Background = value; RaisePropertyChanged("Background"); }
        }

        private ColorPickerViewModel _BackgroundPicker = new ColorPickerViewModel();
        public ColorPickerViewModel BackgroundPicker
        {
            get { return _BackgroundPicker; }
            set { _BackgroundPicker = value; RaisePropertyChanged("BackgroundPicker"); }
        }

        private FontOptionsViewModel _FontOptions;
        public FontOptionsViewModel FontOptions
        {
            get { return _FontOptions; }
            set { _FontOptions = value; RaisePropertyChanged("FontOptions"); }
        }

        private BorderOptionsViewModel _Border;
        public BorderOptionsViewModel Border
        {
            get { return _Border; }
            set { _Border = value; RaisePropertyChanged("Border"); }
        }


        /// <summary>
        /// Each read of either command property creates a new RelayCommand instance.
        /// </summary>
        public ICommand ChangeImageCommand { get { return new RelayCommand(ChangeImageExecute); } }
        public ICommand OpenExpressionHelperCommand { get { return new RelayCommand(OpenExpressionHelperExecute); } }

        public void OpenExpressionHelperExecute()
        {
            UrlHelper.OpenUrl(ConfigLanguage.Instance.Language == Languages.English ? "http://help.example/Help/pages/CustomStats/Expression/" : "http://help.example/Help/ru/pages/CustomStats/Expression/", LogSessions.Main);
        }

        private void ChangeImageExecute()
        {
            var paths = Workflow.Get<IFileDialogs>().ChooseFiles(false, FileDialogHelper.ImageFilter);
            // Only the first chosen path is used; a null result or an empty selection gives null
            // and leaves the badge unchanged.
            var imagePath = paths?.FirstOrDefault();
            if (imagePath != null)
            {
                // localPath is computed by the helper against Directories.Images, and its
                // directory is created before the copy so the destination exists.
                var localPath = FileHelper.GetFilePathInAnotherDir(imagePath, Directories.Images);
                DirectoryHelper.CreateIfNotExists(FileHelper.GetDirFromPath(localPath));
                try
                {
                    // The copy is skipped when the chosen file already is the local file, compared
                    // by full path ignoring case, because File.Copy onto itself throws; a
                    // different existing file is overwritten.
                    if (!string.Equals(System.IO.Path.GetFullPath(imagePath), System.IO.Path.GetFullPath(localPath), StringComparison.OrdinalIgnoreCase))
                        System.IO.File.Copy(imagePath, localPath, true);
                }
                catch (Exception ex)
                {
                    // On any copy failure the message is shown, and ImagePath and ImageFileName
                    // keep their previous values.
                    MessageBox.Show(ex.Message);
                    return;
                }

                ImagePath = localPath;
                ImageFileName = FileHelper.GetJustFileName(localPath);
            }
        }

        private void BackgroundPicker_SelectedColorChanged(string color)
        {
            Background = color;
        }
    }
}
