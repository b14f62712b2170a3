using System.Windows.Input;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common.Controls.CustomControls.HotKeyInput
{
    /// <summary>
    /// Records the hotkey typed into a HotKeyInputTextBox: the keys pressed until all are released
    /// make the combo; the next press starts a new one. Escape, Back or Delete alone clear it.
    /// </summary>
    public class HotKeyInputViewModel : ViewModelBase<HotKeyCombo>
    {
        private HotKeyCombo combo = new HotKeyCombo();
        private bool isCaptureFinished = true;

        public HotKeyInputViewModel(HotKeyCombo model) : base(model)
        {
        }

        public string Text => combo.ToString();

        public override void SetModel(HotKeyCombo model)
        {
            base.SetModel(model);
            combo = new HotKeyCombo(model.Modifiers, model.KeysSet.Keys.ToArray());
            RaisePropertyChanged(nameof(Text));
        }

        public override HotKeyCombo GetModel(HotKeyCombo model)
        {
            return new HotKeyCombo(combo.Modifiers, combo.KeysSet.Keys.ToArray());
        }

        public void HandleKeyDown(ModifierKeys modifiers, Key key)
        {
            if (modifiers == ModifierKeys.None && (key == Key.Escape || key == Key.Back || key == Key.Delete))
            {
                combo = new HotKeyCombo();
                isCaptureFinished = true;
                RaisePropertyChanged(nameof(Text));
                return;
            }

            if (isCaptureFinished)
            {
                combo = new HotKeyCombo();
                isCaptureFinished = false;
            }

            combo.Modifiers = modifiers;
            if (!IsModifierKey(key))
            {
                combo.KeysSet.Add(key);
            }

            RaisePropertyChanged(nameof(Text));
        }

        public void HandleAllKeysUp()
        {
            isCaptureFinished = true;
        }

        private static bool IsModifierKey(Key key)
        {
            return key == Key.LeftCtrl || key == Key.RightCtrl || key == Key.LeftAlt || key == Key.RightAlt
                   || key == Key.LeftShift || key == Key.RightShift || key == Key.LWin || key == Key.RWin || key == Key.System;
        }
    }
}
