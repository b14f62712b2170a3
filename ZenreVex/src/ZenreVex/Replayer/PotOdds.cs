/*
 * Holds a call-to-pot ratio reduced to 1:N at construction and reports the caller's share of the
 * final pot as a percentage.
 */
namespace ZenreVex.Replayer
{
    public class PotOdds
    {
        public double Numerator { get; set; }
        public double Denominator { get; set; }
        public double ValueInPercents
        {
            get
            {
                // Example: calling 50 into a pot of 150 reduces to 1:3, giving 1/(3+1)*100 = 25.
                return Numerator / (Denominator + Numerator) * 100.0;
            }
        }
        public PotOdds(double amountToCall, double potSize)
        {
            Numerator = amountToCall;
            Denominator = potSize;

            ReduceFraction();
        }
        public PotOdds ReduceFraction()
        {
            Denominator = Denominator / Numerator;
            Numerator = 1;
            return this;
        }
    }
}
