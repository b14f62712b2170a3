/*
 * A converter with no members of its own. All of its behaviour comes from the base converter,
 * specialized for the Properties.Poker resources.
 */
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    public class PreflopActionFacingToTitleConverter : global::Common.ObjectToConfigResourceConverter<Properties.Poker>
    {
    }
}
