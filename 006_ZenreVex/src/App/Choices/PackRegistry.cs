using System.Collections.Generic;

namespace App.Choices
{
    /// <summary>
    /// Fixed 16-byte tables used together with the pack names.
    /// </summary>
    public class PackRegistry
    {
        public static readonly byte[] PrimaryTable = { 255, 255, 238, 4, 162, 166, 7, 8, 25, 162, 17, 18, 101, 20, 21, 22 };
        public static readonly byte[] SecondaryTable = { 255, 238, 255, 4, 165, 166, 7, 238, 9, 17, 17, 18, 83, 20, 21, 22 };
        public static readonly byte[] TertiaryTable = { 255, 255, 238, 4, 18, 6, 7, 8, 25, 162, 17, 18, 101, 20, 21, 22 };
        public static readonly byte[] QuaternaryTable = { 255, 238, 255, 4, 5, 6, 7, 238, 9, 17, 17, 18, 83, 20, 21, 22 };

        /// <summary>
        /// Not set here and not read-only, so it stays null until assigned elsewhere.
        /// </summary>
        public static List<string> PackNames;
    }
}
