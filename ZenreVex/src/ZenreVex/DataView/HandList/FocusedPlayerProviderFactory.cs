/*
 * Picks how the focused player is chosen: a dirty view state fixes it to the state's current room
 * value; otherwise the statistics data's alias key chooses between the alias provider and the
 * single-player provider.
 */
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.DataView.HandList
{
	public class FocusedPlayerProviderFactory
	{
		public static IFocusedPlayerProvider FromContext(StatisticsViewData data, ViewState context)
		{
			if (context.IsDirty)
			{
				return new SingleFocusedPlayerProvider(context.CurrentRoom);
			}
			return  data.PlayerAliasKey.IsAlias
				? new PlayerAliasKeyFocusedPlayerProvider(data.PlayerAliasKey)
				: (IFocusedPlayerProvider)new SingleFocusedPlayerProvider(data.PlayerAliasKey.SinglePlayer);
		}
	}
}
