namespace dalbeRel
{
    /// <summary>
    /// Card suits. Card.FromCardIndex gives index / 13, so the values run 0 to 3.
    /// </summary>
    public enum Suits
    {
        Clubs = 0,
        Diamonds = 1,
        Hearts = 2,
        Spades = 3
    }
}
