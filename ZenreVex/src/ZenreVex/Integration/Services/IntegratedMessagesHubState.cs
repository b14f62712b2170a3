/*
 * Holds a single process-wide static flag, readable and writable from anywhere.
 */
namespace ZenreVex.Integration.Services
{
	public class IntegratedMessagesHubState
	{
		public static bool IsActive;

	}
}
