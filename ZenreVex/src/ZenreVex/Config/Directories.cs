/*
 * Root is read once from the working directory, and Config and Images are rebuilt from Root on
 * every read.
 */
using System;

namespace ZenreVex.Config
{
    public class Directories
    {
        public static String Root = Environment.CurrentDirectory;

        public static String Config { get { return Root + "\\Config"; } }
        public static String Images { get { return Config + "\\Images"; } }
    }
}
