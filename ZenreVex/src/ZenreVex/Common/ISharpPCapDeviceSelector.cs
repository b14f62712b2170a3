/*
 * Predicate over SharpPcap capture devices that answers which devices to capture from.
 */
using SharpPcap;

namespace ZenreVex.Common
{
    public interface ISharpPCapDeviceSelector
    {
        bool ToCapture(ICaptureDevice device);
    }
}
