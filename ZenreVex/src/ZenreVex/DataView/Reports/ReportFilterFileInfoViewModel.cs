/*
 * Binds a ReportFilterFileInfo to a list item, exposing its file name and a selection flag. The
 * constructor and OnModelChanged share one path: FileName is copied from the model first, which
 * raises a change notification, and then the model reference is replaced. Model itself raises no
 * notification, so bound views learn of a model swap only through FileName. Both notifying setters
 * raise even when the value is unchanged.
 */
using Common;

namespace ZenreVex.DataView.Reports
{
    public class ReportFilterFileInfoViewModel : ObservableObject
    {
        private ReportFilterFileInfo _model;

        public ReportFilterFileInfoViewModel(ReportFilterFileInfo model)
        {
            OnModelChanged(model);
        }

        public ReportFilterFileInfo Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
            }
        }

        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                RaisePropertyChanged(nameof(FileName));
            }
        }


        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Call this rather than setting Model directly, or FileName will keep showing the previous
        /// file's name.
        /// </summary>
        public void OnModelChanged(ReportFilterFileInfo model)
        {
            FileName = model.FileName;
            Model = model;
        }
    }
}
