using System;
using System.Collections.Generic;
using System.Linq;
using Common;

namespace CalsaLiaTrafficBridge
{
    /// <summary>
    /// The PokerMaster hero uuids seen in the traffic: the uuid of the hero at each table window,
    /// and every hero uuid in the order they were first seen.
    /// </summary>
    public class PmHeroUuidsCache
    {
        private readonly SessionAdvanced _session;
        private readonly object _sync = new object();
        private readonly List<long> _uuids = new List<long>();
        private readonly Dictionary<IntPtr, long> _uuidByTable = new Dictionary<IntPtr, long>();

        public PmHeroUuidsCache(SessionAdvanced session)
        {
            _session = session;
        }

        public void Add(long uuid, IntPtr tableHwnd)
        {
            lock (_sync)
            {
                if (!_uuids.Contains(uuid))
                {
                    _uuids.Add(uuid);
                    _session?.LogVerbose($"Hero uuid {uuid} found in traffic");
                }
                _uuidByTable[tableHwnd] = uuid;
            }
        }

        public long? GetByTable(IntPtr tableHwnd)
        {
            lock (_sync)
                return _uuidByTable.TryGetValue(tableHwnd, out var uuid) ? uuid : (long?)null;
        }

        public List<long> GetAll()
        {
            lock (_sync)
                return _uuids.ToList();
        }
    }
}
