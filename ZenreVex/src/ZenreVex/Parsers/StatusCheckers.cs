/*
 * Two title validators: one needs "logged in" in any letter case plus a slash, and the other
 * accepts every title.
 */
using App.Hud.Display;

namespace ZenreVex.Parsers
{
    public class LoggedInStatusChecker : IValidator
    {
        public bool Validate(string title)
        {
            return title.ToLower().Contains("logged in") && title.Contains("/");
        }
    }

    public class AlwaysMatchingChecker : IValidator
    {
        public bool Validate(string title)
        {
            return true;
        }
    }
}
