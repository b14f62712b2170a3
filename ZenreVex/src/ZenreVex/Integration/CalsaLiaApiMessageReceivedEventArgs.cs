/*
 * Carries a hand-start message; reading Room throws InvalidOperationException while Message is
 * null.
 */
using ZenreVex.Poker;

namespace ZenreVex.Integration
{
    public class CalsaLiaApiMessageReceivedEventArgs
    {
        public IntegratedHandStartMsg Message;
        public Rooms Room => Message?.Room ?? throw new System.InvalidOperationException("HandStartMessage should not be null when accessing Room property");
    }
}
