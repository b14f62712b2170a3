using System.Collections.Generic;
using JalriVo.Traffic;

namespace CalsaLia.PokerMasterCore
{
    public interface IPokerMasterSessionRepository
    {
        /// <summary>
        /// Keys and hero names are each stored against a session uuid, and each Load method returns
        /// them as uuid pairs.
        /// </summary>
        void SaveKey(long uuid, TrafficKey key);
        IEnumerable<KeyValuePair<long, TrafficKey>> LoadKeys();

        void SaveHeroname(long uuid, string heroname);
        IEnumerable<KeyValuePair<long, string>> LoadHeronames();
    }
}
