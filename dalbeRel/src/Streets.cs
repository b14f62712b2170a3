namespace dalbeRel
{
    /// <summary>
    /// Streets of a hand. Flop, Turn and River carry the number of board cards (3, 4, 5): callers cast
    /// board length / 2 to a street and store a street minus 2 in two bits, so Preflop is 2 and the
    /// "no street" value is 0. One name a value: hand-history text prints a street's name as
    /// "*** FLOP ***".
    /// </summary>
    public enum Streets
    {
        None = 0,
        Preflop = 2,
        Flop = 3,
        Turn = 4,
        River = 5
    }
}
