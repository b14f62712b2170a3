namespace ZenreVex.DataModel
{
    /// <summary>
    /// Class for storing calculated stat value, with cases and opps
    /// </summary>
    public class StatValue
    {
        /// <summary>
        /// String presentation of actual value
        /// </summary>
        public string ValueString;

        /// <summary>
        /// Actual value for filters, null means not calculated (means n/a)
        /// </summary>
        public double? Value;

        /// <summary>
        /// Cases for this stat calculated
        /// </summary>
        public int Cases;

        /// <summary>
        /// Opps for this stat calculated
        /// </summary>
        public int Opps;
    }
}
