namespace dalbeRel
{
    /// <summary>
    /// Streets of a hand. Flop, Turn and River carry the number of board cards (3, 4, 5): callers cast
    /// board length / 2 to a street and store a street minus 2 in two bits, so Preflop is 2 and the
    /// "no street" value is 0. Callers spell some streets several ways; each alias has the value of
    /// the street it names (PreTurn is the street before the turn, i.e. the flop).
    /// ToString of a value with aliases returns one of its names, found by a binary search over the
    /// names sorted by value; the order below makes it return the plain name (Flop, Turn …) that
    /// hand-history text prints as "*** FLOP ***". Keep it when adding names.
    /// </summary>
    public enum Streets
    {
        None = Undefined,
        Invalid = Undefined,
        Undefined = 0,

        Ante = Preflop,
        PreFlop = Preflop,
        Preflop = 2,
        Pre = Preflop,

        PreTurn = Flop,
        Flop = 3,

        PreRiver = Turn,
        Turn = 4,

        River = 5
    }
}
