/*
 * Records one key's last press and release times to tell whether it is up.
 */
using System;
using System.Windows.Input;

namespace ZenreVex.Common
{
    public class PressedKeyState
    {
        public Key Key;
        public DateTime LastPressedTime;
        /// <summary>
        /// A key never released reads as down.
        /// </summary>
        public DateTime LastUpTime = DateTime.MinValue;
        public bool IsUp
        {
            get
            {
                return LastUpTime > LastPressedTime;
            }
        }
    }
}
