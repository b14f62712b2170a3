/*
 * Exposes one shared SmartInspect session named Main through a static field.
 */
using Gurock.SmartInspect;

namespace Common
{
    public class Logger
    {
        public static SessionAdvanced Main = new SessionAdvanced(SiAuto.Si, "Main");
    }
}
