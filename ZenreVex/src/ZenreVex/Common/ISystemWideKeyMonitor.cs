/*
 * Watches keys and modifier combinations across the whole system and raises key-down and key-up
 * events that pass both the modifiers and the key.
 */
using System;
using System.Windows.Input;

namespace ZenreVex.Common
{
    public interface ISystemWideKeyMonitor
    {
        event Action<ModifierKeys, Key> SystemWideKeyDown;
        event Action<ModifierKeys, Key> SystemWideKeyUp;

        /// <summary>
        /// Keys and modifiers are added to and removed from the watched set one at a time.
        /// </summary>
        void AddKeyToMonitor(Key key);
        void AddModifierToMonitor(ModifierKeys modifier);

        void RemoveKeyFromMonitoring(Key key);
        void RemoveModifierFromMonitoring(ModifierKeys modifier);

        /// <summary>
        /// Starting and stopping are a separate call from these set changes, so the monitor's
        /// running state is updated only when this is called.
        /// </summary>
        void StopOrStartIfRequired();
    }
}
