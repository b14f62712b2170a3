using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// The keyboard of the whole system: a low-level keyboard hook (WH_KEYBOARD_LL) on a thread
    /// of its own reports the monitored keys and modifiers pressed and released in any program,
    /// with the modifiers held, and keeps from the other programs the key presses the block policy
    /// claims. The hook runs only while something is monitored.
    /// </summary>
    public class SystemWideKeyMonitor : ISystemWideKeyMonitor
    {
        private const int WH_KEYBOARD_LL = 13;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;
        private const uint WM_QUIT = 0x0012;

        private readonly IBlockNextKeyHookPolicy blockPolicy;
        private readonly HashSet<Key> keys = new HashSet<Key>();
        private readonly HashSet<ModifierKeys> modifiers = new HashSet<ModifierKeys>();
        private readonly object sync = new object();

        // Held in a field so the delegate the hook calls is not collected.
        private readonly LowLevelKeyboardProc hookProc;
        private uint hookThreadId;

        public event Action<ModifierKeys, Key> SystemWideKeyDown;
        public event Action<ModifierKeys, Key> SystemWideKeyUp;

        public SystemWideKeyMonitor(IBlockNextKeyHookPolicy blockPolicy)
        {
            this.blockPolicy = blockPolicy;
            hookProc = HookCallback;
        }

        public void AddKeyToMonitor(Key key)
        {
            lock (sync)
                keys.Add(key);
        }

        public void AddModifierToMonitor(ModifierKeys modifier)
        {
            lock (sync)
                modifiers.Add(modifier);
        }

        public void RemoveKeyFromMonitoring(Key key)
        {
            lock (sync)
                keys.Remove(key);
        }

        public void RemoveModifierFromMonitoring(ModifierKeys modifier)
        {
            lock (sync)
                modifiers.Remove(modifier);
        }

        public void StopOrStartIfRequired()
        {
            lock (sync)
            {
                bool isRequired = keys.Count > 0 || modifiers.Count > 0;
                if (isRequired && hookThreadId == 0)
                {
                    var started = new ManualResetEvent(false);
                    new Thread(() => HookLoop(started)) { IsBackground = true, Name = "System-wide key monitor" }.Start();
                    started.WaitOne();
                }
                else if (!isRequired && hookThreadId != 0)
                {
                    PostThreadMessage(hookThreadId, WM_QUIT, IntPtr.Zero, IntPtr.Zero);
                    hookThreadId = 0;
                }
            }
        }

        private void HookLoop(ManualResetEvent started)
        {
            // PeekMessage makes the thread's message queue, so WM_QUIT can be posted to it.
            PeekMessage(out MSG msg, IntPtr.Zero, 0, 0, 0);
            hookThreadId = GetCurrentThreadId();
            IntPtr hook = SetWindowsHookEx(WH_KEYBOARD_LL, hookProc, GetModuleHandle(null), 0);
            started.Set();
            if (hook == IntPtr.Zero)
            {
                LogSessions.Main.LogError($"SystemWideKeyMonitor: SetWindowsHookEx failed, error {Marshal.GetLastWin32Error()}");
                return;
            }

            while (GetMessage(out msg, IntPtr.Zero, 0, 0) > 0)
            {
                TranslateMessage(ref msg);
                DispatchMessage(ref msg);
            }

            UnhookWindowsHookEx(hook);
        }

        private IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                try
                {
                    int message = wParam.ToInt32();
                    bool isDown = message == WM_KEYDOWN || message == WM_SYSKEYDOWN;
                    bool isUp = message == WM_KEYUP || message == WM_SYSKEYUP;
                    var key = KeyInterop.KeyFromVirtualKey(Marshal.ReadInt32(lParam));
                    var heldModifiers = GetHeldModifiers();

                    bool isMonitored;
                    lock (sync)
                        isMonitored = keys.Contains(key) || (key.IsModifier() && modifiers.Contains(ToModifier(key)));

                    if (isMonitored && isDown)
                        SystemWideKeyDown?.Invoke(heldModifiers, key);
                    else if (isMonitored && isUp)
                        SystemWideKeyUp?.Invoke(heldModifiers, key);

                    if (isDown && blockPolicy != null && blockPolicy.ToBlockNextKeyHook(heldModifiers, key))
                        return new IntPtr(1);
                }
                catch (Exception ex)
                {
                    LogSessions.Main.LogException("in SystemWideKeyMonitor.HookCallback", ex);
                }
            }

            return CallNextHookEx(IntPtr.Zero, nCode, wParam, lParam);
        }

        private static ModifierKeys GetHeldModifiers()
        {
            var held = ModifierKeys.None;
            if ((GetAsyncKeyState(0x10) & 0x8000) != 0)
                held |= ModifierKeys.Shift;
            if ((GetAsyncKeyState(0x11) & 0x8000) != 0)
                held |= ModifierKeys.Control;
            if ((GetAsyncKeyState(0x12) & 0x8000) != 0)
                held |= ModifierKeys.Alt;
            if ((GetAsyncKeyState(0x5B) & 0x8000) != 0 || (GetAsyncKeyState(0x5C) & 0x8000) != 0)
                held |= ModifierKeys.Windows;
            return held;
        }

        private static ModifierKeys ToModifier(Key key)
        {
            switch (key)
            {
                case Key.LeftCtrl:
                case Key.RightCtrl:
                    return ModifierKeys.Control;
                case Key.LeftAlt:
                case Key.RightAlt:
                    return ModifierKeys.Alt;
                case Key.LeftShift:
                case Key.RightShift:
                    return ModifierKeys.Shift;
                case Key.LWin:
                case Key.RWin:
                    return ModifierKeys.Windows;
                default:
                    return ModifierKeys.None;
            }
        }

        private delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential)]
        private struct MSG
        {
            public IntPtr hwnd;
            public uint message;
            public IntPtr wParam;
            public IntPtr lParam;
            public uint time;
            public int ptX;
            public int ptY;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int idHook, LowLevelKeyboardProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int vKey);

        [DllImport("user32.dll")]
        private static extern int GetMessage(out MSG lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax);

        [DllImport("user32.dll")]
        private static extern bool PeekMessage(out MSG lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg);

        [DllImport("user32.dll")]
        private static extern bool TranslateMessage(ref MSG lpMsg);

        [DllImport("user32.dll")]
        private static extern IntPtr DispatchMessage(ref MSG lpMsg);

        [DllImport("user32.dll")]
        private static extern bool PostThreadMessage(uint idThread, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll")]
        private static extern uint GetCurrentThreadId();

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandle(string lpModuleName);
    }
}
