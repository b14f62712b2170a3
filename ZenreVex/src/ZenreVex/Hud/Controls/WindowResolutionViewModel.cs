using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Common;

namespace ZenreVex.Hud.Controls
{
    /// <summary>
    /// The table sizes the screen reader knows, the table's current size, and the command that
    /// gives the table one of those sizes.
    /// </summary>
    public class WindowResolutionViewModel : ObservableObject
    {
        private readonly WindowResolutionService service;
        private string currentSize;

        public List<Size> Sizes { get; }

        public bool IsInteractive => service.IsInteractive;

        public string CurrentSize
        {
            get => currentSize;
            private set { currentSize = value; RaisePropertyChanged(nameof(CurrentSize)); }
        }

        public ICommand SetSizeCommand { get; }

        public WindowResolutionViewModel(WindowResolutionService service, List<Size> sizes)
        {
            this.service = service;
            Sizes = sizes;
            SetSizeCommand = new RelayCommand<Size>(SetSize, _ => service.IsInteractive);
            ReadCurrentSize();
        }

        private void SetSize(Size size)
        {
            service.SetClientAreaSize(size);
            ReadCurrentSize();
        }

        private void ReadCurrentSize()
        {
            var size = service.GetClientAreaSize();
            CurrentSize = size == null ? "--" : $"{size.Value.Width}x{size.Value.Height}";
        }
    }
}
