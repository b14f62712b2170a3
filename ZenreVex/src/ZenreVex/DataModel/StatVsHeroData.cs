using ProtoBuf;
using ZenreVex.DataView;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Cases and opportunities of a stat in hands against one hero.
    /// </summary>
    [ProtoContract]
    public class StatVsHeroData
    {
        [ProtoMember(1)]
        public byte HeroId;

        [ProtoMember(2)]
        public int Cases;

        [ProtoMember(3)]
        public int Opps;

        public StatValue StatValue => StatValueHelper.GetStatValue(Cases, Opps);

        public void Increment(int cases, int opps)
        {
            Cases += cases;
            Opps += opps;
        }

        public void Increment(StatVsHeroData data)
        {
            Increment(data.Cases, data.Opps);
        }

        public StatVsHeroData Clone()
        {
            return new StatVsHeroData { HeroId = HeroId, Cases = Cases, Opps = Opps };
        }
    }
}
