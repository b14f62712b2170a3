/*
 * Lazily fetches the IRegHelper from Workflow on first use and reuses it afterwards.
 */
namespace ZenreVex.Database
{
    using global::Common;
    using ZenreVex.Common;

    public class RegHelperProvider
    {
		private static IRegHelper _regHelper;

		public static IRegHelper Current => _regHelper ?? (_regHelper = Workflow.Get<IRegHelper>());
	}
}
