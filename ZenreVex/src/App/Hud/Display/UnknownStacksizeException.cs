using System;

namespace App.Hud.Display
{
    /// <summary>
    /// A seat's stack could not be read from the screen, so the stack change of the seat is unknown.
    /// </summary>
    public class UnknownStacksizeException : Exception
    {
        public UnknownStacksizeException(string message) : base(message) { }
    }
}
