/*
 * Declares SearchHelper, a public class that has no members.
 */
namespace ZenreVex.Common
{
    public class SearchHelper
    {
    }
}
