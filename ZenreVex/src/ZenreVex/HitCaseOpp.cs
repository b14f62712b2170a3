namespace ZenreVex
{
    /// <summary>
    /// Result of a filter for one player: Hit is a case with the cards known, Case means the
    /// filter's condition was met, Opp that the player had the opportunity for it.
    /// </summary>
    public class HitCaseOpp
    {
        public bool Hit;
        public bool Case;
        public bool Opp;

        public HitCaseOpp()
        {
        }

        public HitCaseOpp(bool hit, bool @case, bool opp)
        {
            Hit = hit;
            Case = @case;
            Opp = opp;
        }

        public override string ToString() => $"Hit={Hit}; Case={Case}; Opp={Opp}";
    }
}
