using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// A hotkey: modifiers (Ctrl, Alt, Shift, Windows) and one or more other keys pressed together.
    /// </summary>
    [ProtoContract]
    public class HotKeyCombo
    {
        [ProtoMember(1)]
        public ModifierKeys Modifiers;

        [ProtoMember(2)]
        public HotKeysSet KeysSet = new HotKeysSet();

        public HotKeyCombo()
        {
        }

        public HotKeyCombo(ModifierKeys modifiers, params Key[] keys)
        {
            Modifiers = modifiers;
            foreach (var key in keys)
            {
                KeysSet.Add(key);
            }
        }

        public bool IsEmpty => Modifiers == ModifierKeys.None && KeysSet.Keys.Count == 0;

        /// <summary>
        /// Modifiers count as keys, so Ctrl+A is longer than A.
        /// </summary>
        public int KeysCount => EnumerateModifiers().Count() + KeysSet.Keys.Count;

        public IEnumerable<ModifierKeys> EnumerateModifiers()
        {
            return Enum.GetValues(typeof(ModifierKeys)).Cast<ModifierKeys>()
                .Where(m => m != ModifierKeys.None && (Modifiers & m) == m);
        }

        /// <summary>
        /// The same modifiers and the same keys, in any order.
        /// </summary>
        public bool IsSame(HotKeyCombo other)
        {
            return other != null && Modifiers == other.Modifiers
                   && KeysSet.Keys.Count == other.KeysSet.Keys.Count
                   && KeysSet.Keys.All(other.KeysSet.Contains);
        }

        /// <summary>
        /// Whether a key pressed while the given modifiers are held takes part in this combo: it is
        /// one of its keys, and all of its modifiers are held.
        /// </summary>
        public bool ContainsKeysInCombo(ModifierKeys modifiers, Key key)
        {
            return KeysSet.Contains(key) && (modifiers & Modifiers) == Modifiers;
        }

        /// <summary>
        /// E.g. "Control+Shift+A".
        /// </summary>
        public override string ToString()
        {
            return string.Join("+", EnumerateModifiers().Select(m => m.ToString()).Concat(KeysSet.Keys.Select(k => k.ToString())));
        }
    }
}
