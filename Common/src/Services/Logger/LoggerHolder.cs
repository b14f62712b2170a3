/*
 * Declares an empty internal class in the logger services namespace.
 */
namespace Common.Services.Logger
{
    class LoggerHolder
    {
    }
}
