// Stand-in for Gurock SmartInspect (logging library not served by any package registry).
namespace Gurock.SmartInspect
{
    /// <summary>Process-wide default SmartInspect instance and its Main session.</summary>
    public static class SiAuto
    {
        public static readonly SmartInspect Si = new SmartInspect("Auto");

        public static readonly Session Main = Si.AddSession("Main");
    }
}
