/*
 * Holds one process-wide static flag, which stays false until set.
 */
namespace ZenreVex
{
    public class GlobalConfig
    {
        public static bool AllowCreateBaseEntities;
    }
}
