/*
 * Turns any object into a string by way of a single Convert method.
 */
namespace ZenreVex.Common
{
    public interface ILogConverter
    {
        string Convert(object obj);
    }
}
