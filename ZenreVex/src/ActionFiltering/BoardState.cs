using dalbeRel;

namespace ActionFiltering
{
    /// <summary>
    /// The community cards of a live hand as dealt so far.
    /// </summary>
    public class BoardState
    {
        public Board hqo;

        public Board Board { get => hqo; set => hqo = value; }
    }
}
