/*
 * Declares an empty Selectable class with no members.
 */
namespace ZenreVex.Common
{
    public class Selectable
    {
    }
}
