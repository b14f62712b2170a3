using System;
using System.Collections.Generic;

namespace ZenreVex.Hud.Controls
{
    /// <summary>
    /// One resolution service per table window, made again when it is asked for with other
    /// settings.
    /// </summary>
    public class WindowResolutionServiceProvider
    {
        private readonly Dictionary<IntPtr, WindowResolutionService> services = new Dictionary<IntPtr, WindowResolutionService>();

        public WindowResolutionService GetWindowResolutionService(IntPtr windowHandle, bool isInteractive, SetClientAreaSizeByParent sizeSetter)
        {
            lock (services)
            {
                if (!services.TryGetValue(windowHandle, out var service) || service.IsInteractive != isInteractive)
                    services[windowHandle] = service = new WindowResolutionService(windowHandle, isInteractive, sizeSetter);
                return service;
            }
        }
    }
}
