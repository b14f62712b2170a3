namespace h2ncoreNet
{
    /// <summary>
    /// A player's hand values and the board kinds on the flop, turn and river; a street not dealt
    /// (or a hand without known cards) has no flags.
    /// </summary>
    public class RelevantHandStrength
    {
        public RelevantHandValue FlopHandValue;
        public RelevantHandValue TurnHandValue;
        public RelevantHandValue RiverHandValue;
        public RelevantFlopType FlopBoard;
        public RelevantTurnType TurnBoard;
        public RelevantRiverType RiverBoard;
    }
}
