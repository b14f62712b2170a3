/*
 * Fluent builder that mutates one ReplayerViewProps and returns itself from each step. Build hands
 * back that same instance, so later builder calls still change it.
 */
using ZenreVex.Model;
using ZenreVex.DataView;

namespace ZenreVex.Replayer
{
    public class ReplayerViewPropsBuilder
    {
        ReplayerViewProps _builder = new ReplayerViewProps();
        public ReplayerViewPropsBuilder Hand(HandViewProps hand)
        {
            // The props come from the parameterless constructor, so this sets only CurrentHand and
            // leaves Context without hand lists.
            return Change(h => h.CurrentHand = hand);
        }

        public ReplayerViewPropsBuilder ShowHud(bool value = true)
        {
            return Change(h => h.Options.ShowHud = value);
        }

        public ReplayerViewPropsBuilder HudProfile(HudProfile hudProfile)
        {
            return Change(h => h.Options.HudProfile = hudProfile);
        }

        public ReplayerViewPropsBuilder EditorsPreview(bool value)
        {
            return Change(h => h.Context.IsEditorsPreview = value);
        }

        /// <summary>
        /// Reading these getters sets the flag as a side effect, and they cannot clear it.
        /// </summary>
        public ReplayerViewPropsBuilder IsMini => Change(h => h.Options.IsMini = true);
        public ReplayerViewPropsBuilder AutoPlay => Change(h => h.Options.AutoPlay = true);

        public ReplayerViewPropsBuilder Change(System.Action<ReplayerViewProps> action)
        {
            action.Invoke(_builder);
            return this;
        }

        public ReplayerViewProps Build() => _builder; 
    }
}
