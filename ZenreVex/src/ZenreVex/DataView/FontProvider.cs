using System;
using System.Windows;
using System.Windows.Media;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The fonts the views draw text with: Arial, and Roboto from the MaterialBrataRo resources
    /// (the same family the start-up sets as the default).
    /// </summary>
    public static class FontProvider
    {
        public static readonly FontFamily Arial = new FontFamily("Arial");

        public static readonly Typeface ArialTypeface = new Typeface(Arial, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

        public static readonly Typeface ArialTypefaceBold = new Typeface(Arial, FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);

        public static readonly Typeface Roboto = new Typeface(new FontFamily(new Uri("pack://application:,,,/materialbrataRo;component/"), "./Resources/Roboto/#Roboto"),
            FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
    }
}
