/*
 * Observable item for one marked line in a graph, holding its brush and name as strings plus an
 * active flag. Of these, only IsActive raises a change notification, so bound views update when it
 * is toggled.
 */
using System.Windows.Media;
using Common;

namespace ZenreVex.DataView
{
    public class GraphLineMarker : ObservableObject
    {
        private string _brush;
        private string _name;
        bool _isActive;

        public string Brush
        {
            get { return _brush; }
            set { _brush = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                RaisePropertyChanged("IsActive");
            }
        }
    }
}
