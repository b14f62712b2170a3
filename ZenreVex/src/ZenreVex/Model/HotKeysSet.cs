using System.Collections.Generic;
using System.Windows.Input;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// The non-modifier keys of a hotkey combo, each once, in the order they were pressed.
    /// </summary>
    [ProtoContract]
    public class HotKeysSet
    {
        [ProtoMember(1)]
        public List<Key> Keys = new List<Key>();

        public bool Contains(Key key) => Keys.Contains(key);

        public void Add(Key key)
        {
            if (!Keys.Contains(key)) Keys.Add(key);
        }
    }
}
