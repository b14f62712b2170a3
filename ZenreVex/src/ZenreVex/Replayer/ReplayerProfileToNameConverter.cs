/*
 * Converts a ReplayerProfile to its RootDir text passed through Remove with a backslash; any other
 * value type fails the cast.
 */
using System;
using System.Globalization;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Replayer
{
    public class ReplayerProfileToNameConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return ((ReplayerProfile)value).RootDir.Remove("\\");
        }
    }
}
