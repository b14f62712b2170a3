/*
 * Registers the players-only database service for range research.
 */
using Common;

namespace ZenreVex.RangeResearch
{
	public class RangeResearchModule
	{
		public void Init()
		{
			Workflow.RegisterInstance<IRangeResearchDbService>(new RangeResearchDbServiceOnlyPlayers());
		}
	}
}
