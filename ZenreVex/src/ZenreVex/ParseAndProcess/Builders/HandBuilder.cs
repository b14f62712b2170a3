/*
 * Declares a public class with no fields, properties or methods.
 */
namespace ZenreVex.ParseAndProcess.Builders
{
    public class HandBuilder
    {
    }
}
