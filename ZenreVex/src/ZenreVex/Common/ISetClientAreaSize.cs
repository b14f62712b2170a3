/*
 * Contract for setting a native window's client area to a Size.
 */
using System.Windows;

namespace ZenreVex.Common
{
    public interface ISetClientAreaSize
    {
        void SetClientAreaSize(nint hWnd, Size newResolution);
    }
}
