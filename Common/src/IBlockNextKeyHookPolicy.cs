using System.Windows.Input;

namespace Common
{
    /// <summary>
    /// Asked by a keyboard hook whether the key just pressed (with these modifiers) is kept from
    /// the other programs.
    /// </summary>
    public interface IBlockNextKeyHookPolicy
    {
        bool ToBlockNextKeyHook(ModifierKeys modifiers, Key key);
    }
}
