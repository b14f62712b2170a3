/*
 * True only when RowBackgroundCheck matches and neither TableConfig.GoldButtonClassifier nor
 * TableConfig.EmptyClassifier does; && stops at the first failing test, and Region is stored but
 * not read.
 */
using App.Choices;
using D;
using HandModels;
using System.Drawing;

namespace ZenreVex.Import.Observers
{
    public class CompositeCheck2 : CheckBase, IScreenCheck
    {
        private RelativeRect region;

        public bool IfContains(Bitmap bitmap)
        {
            return new RowBackgroundCheck().Matches(bitmap) && !TableConfig.GoldButtonClassifier.Matches(bitmap) && !TableConfig.EmptyClassifier.Matches(bitmap);
        }

        public new RelativeRect Region
        {
            get { return region; }
            set { region = value; }
        }
    }
}
