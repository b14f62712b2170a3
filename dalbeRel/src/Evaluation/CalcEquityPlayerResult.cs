namespace dalbeRel.Evaluation
{
    /// <summary>
    /// One player's share of the pot over all dealt boards, split pots counted by share, in percent.
    /// </summary>
    public class CalcEquityPlayerResult
    {
        public double EquityInPercents { get; set; }
    }
}
