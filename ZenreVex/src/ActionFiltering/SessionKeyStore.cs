using System;
using System.Collections.Generic;
using CalsaLia.PokerMasterCore;
using Common;
using JalriVo.Traffic;

namespace CalsaLiaTrafficBridge
{
    /// <summary>
    /// The PokerMaster traffic keys of the hero sessions, by hero uuid, kept in the repository so
    /// they survive a restart. A key counts as verified once a packet has been opened with it.
    /// </summary>
    public class SessionKeyStore
    {
        private readonly IPokerMasterSessionRepository _repository;
        private readonly PmPacketDecryptor _decryptor;
        private readonly SessionAdvanced _session;
        private readonly object _sync = new object();
        private readonly Dictionary<long, TrafficKey> _keys = new Dictionary<long, TrafficKey>();

        public SessionKeyStore(IPokerMasterSessionRepository repository, PmPacketDecryptor decryptor, SessionAdvanced session)
        {
            _repository = repository;
            _decryptor = decryptor;
            _session = session;

            foreach (var pair in repository.LoadKeys())
                _keys[pair.Key] = pair.Value;
        }

        public void SaveKey(long uuid, TrafficKey key)
        {
            lock (_sync)
            {
                _keys[uuid] = key;
                _repository.SaveKey(uuid, key);
            }
            _session?.LogVerbose($"Traffic key saved for uuid {uuid}");
        }

        /// <summary>
        /// The opened packet, or null when the hero has no key or the key does not open it. A key
        /// that opens a packet is marked verified and saved.
        /// </summary>
        public byte[] Decrypt(long uuid, byte[] packet)
        {
            lock (_sync)
            {
                if (!_keys.TryGetValue(uuid, out var key))
                    return null;

                var body = _decryptor.Decrypt(packet, key.KeyBytes);
                if (body != null)
                {
                    key.LastVerifiedDate = DateTime.Now;
                    _repository.SaveKey(uuid, key);
                }
                return body;
            }
        }

        public bool HasVerifiedKey(long uuid)
        {
            lock (_sync)
                return _keys.TryGetValue(uuid, out var key) && key.KeyBytes != null && key.SinceVerified != TimeSpan.MaxValue;
        }
    }
}
