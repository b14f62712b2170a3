/*
 * Wraps one hand record for display in a tab, pairing the hand's view settings with the hero's
 * results. The constructor checks its inputs, builds HandViewProps, then finds the hero in the
 * hand to fill NetWon and EvNetWon. The Hand property exposes the same hand through a proxy for
 * binding.
 */
using HandModels;
using ZenreVex.Parsing;
using ZenreVex.DataView.Controls;

namespace ZenreVex.DataView
{
    public class HandInTabsData
    {
        private HandViewProps m_HandViewProps;
        private double m_NetWon;
        private double m_EvNetWon;
        private string m_Heroname;

        public HandViewProps HandViewProps
        {
            get
            {
                return this.m_HandViewProps;
            }
            set
            {
                this.m_HandViewProps = value;
            }
        }
        
        /// <summary>
        /// Each read builds a new proxy over the current HandViewProps.Hand, so bindings get a
        /// fresh wrapper each time rather than a shared one.
        /// </summary>
        public HandBindingProxy Hand
        {
            get 
            { 
                return new HandBindingProxy(this.HandViewProps.Hand); 
            }
        }

        public double NetWon
        {
            get
            {
                return this.m_NetWon;
            }
            set
            {
                this.m_NetWon = value;
            }
        }
        
        public double EvNetWon
        {
            get
            {
                return this.m_EvNetWon;
            }
            set
            {
                this.m_EvNetWon = value;
            }
        }
        
        public string Heroname
        {
            get
            {
                return this.m_Heroname;
            }
            set
            {
                this.m_Heroname = value;
            }
        }

        public HandInTabsData(HandRecord hand, string nickname, IReplayerHandListProvider replayerHandListProvider)
        {
            if (hand == null)
            {
                throw new System.ArgumentNullException("hand");
            }
            if (nickname == null)
            {
                throw new System.ArgumentNullException("nickname");
            }
            // The nested Context and Options initializers have no new, so they set properties on
            // objects HandViewProps already holds: replays get the given list provider and the
            // date played is hidden.
            this.HandViewProps = new HandViewProps(hand, nickname)
            {
                Context =
                {
                    ReplayerHandListProvider = replayerHandListProvider
                },
                Options =
                {
                    DisplayDatePlayed = false
                }
            };
            
            var player = hand.FindPlayer(nickname);
            // A nickname missing from the hand is an error, and the message carries the game
            // number and raw history so the record can be traced.
            if (player == null)
            {
                throw new System.InvalidOperationException(
                    $"Hand #{hand.GameNumber} doesn't contain player with nickname \"{nickname}\"\n{hand._handHistory}");
            }
            this.NetWon = player.AmountWon;
            // EvNetWon adds the player's Prize to AmountWon, e.g. -10 won plus a 25 prize gives
            // 15.
            this.EvNetWon = player.AmountWon + player.Prize;
            this.Heroname = nickname;
        }
    }
}
