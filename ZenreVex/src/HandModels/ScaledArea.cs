/*
 * Describes a rectangle with margins and a scale. It gives the inner area with unscaled margins,
 * and a scaled copy that shrinks or grows about the original's centre, with margins and content
 * size in scaled units.
 */
using Common;
using ZenreVex.Config;
using System.Windows;

namespace HandModels
{
    public class ScaledArea
    {
        public double MarginX;
        public double MarginY;
        public Rect PrescaledArea;
        public double ScaleX = 1;
        public double ScaleY = 1;

        public double ScaledMarginX
        { get { return MarginX * ScaleX; } }

        public double ScaledMarginY
        { get { return MarginY * ScaleY; } }

        public Size InnerSize()
        { return new Size(InnerArea().Width, InnerArea().Height); }

        public Size PrescaledSize
        { get { return new Size(PrescaledArea.Width, PrescaledArea.Height); } }

        public Size ScaledContentSize
        { get { return new Size(ScaledArea2.Width - 2 * ScaledMarginX, ScaledArea2.Height - 2 * ScaledMarginY); } }

        /// <summary>
        /// Margins come off each side of PrescaledArea: width 100 with MarginX 10 gives width 80,
        /// starting 10 to the right. A margin over half the width gives a negative width, which
        /// Rect rejects with an exception.
        /// </summary>
        public Rect InnerArea()
        {
            return new Rect(PrescaledArea.Left + MarginX,
                                 PrescaledArea.Top + MarginY,
                                 PrescaledArea.Width - 2 * MarginX,
                                 PrescaledArea.Height - 2 * MarginY);
        }

        public Rect ScaledArea2
        {
            get
            {
                var width = PrescaledArea.Width * ScaleX;
                var height = PrescaledArea.Height * ScaleY;
                // The offset keeps the centre fixed: Left 0, Width 100 and ScaleX 0.5 give Left 25
                // and Width 50.
                return new Rect(PrescaledArea.Left + (1 - ScaleX) * PrescaledArea.Width / 2,
                                     PrescaledArea.Top + (1 - ScaleY) * PrescaledArea.Height / 2,
                                     width, height);
            }
        }

        public override string ToString()
        {
            return $" PrescaledArea = {PrescaledArea};ScaledArea={ScaledArea2};";
        }

    }
}
