/*
 * Declares an empty, non-static class with no members.
 */
namespace ZenreVex.Common
{
    public class ObjectExtensions
    {
    }
}
