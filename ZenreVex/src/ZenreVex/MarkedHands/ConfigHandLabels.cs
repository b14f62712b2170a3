using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using Microsoft.Practices.Prism.Events;
using ProtoBuf;

namespace ZenreVex.MarkedHands
{
    [ProtoContract]
    public class ConfigHandLabels : SingleFileObject<ConfigHandLabels>, IHasDefault<ConfigHandLabels>
    {
        private static ConfigHandLabels cGlobalConfig;
        public static ConfigHandLabels I => cGlobalConfig ?? (cGlobalConfig = new ConfigHandLabels().Load());

        [ProtoMember(1)]
        public Dictionary<int, HandLabel> _labels = new Dictionary<int, HandLabel>();
        private readonly object _lock = new object();

        public ConfigHandLabels() : base(new SaveLoadObjectProto(), $"{System.Environment.CurrentDirectory}\\Config\\HandLabels.cg") { }

        public HandLabel FindLabel(int id)
        {
            lock (_lock)
            {
                return _labels.GetValue(id);
            }
        }
        public List<HandLabel> GetAllLabels()
        {
            lock (_lock)
            {
                return _labels.Values.ToList();
            }
        }
        public ConfigHandLabels SetAllLabels(List<HandLabel> labels)
        {
            lock (_lock)
            {
                // The dictionary is rebuilt from the list and swapped in whole; two labels with
                // the same Id make ToDictionary throw, which leaves the old set in place.
                _labels = labels.ToDictionary(h => h.Id, h => h);
            }
            return this;
        }

        public ConfigHandLabels Default()
        {
            return new ConfigHandLabels().SetAllLabels(new List<HandLabel>
            {
                new HandLabel
                {
                    Color = "#AB3F5E",
                    Name = "Huge Pot",
                    Id = 1,
                },
                new HandLabel
                {
                    Color = "#634C80",
                    Name = "3-Bet",
                    Id = 2,
                },
                new HandLabel
                {
                    Color = "#EC8D6D",
                    Name = "Bluff",
                    Id = 3,
                },
            });
        }
    }
}
