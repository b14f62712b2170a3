/*
 * Lazily loaded single instance of settings saved as JSON to Config\CustomOptions.cg under the
 * current working directory, holding an optional start and end date.
 */
namespace ZenreVex.Config
{
	using System;

	using Newtonsoft.Json;

	using global::Common;

	[Serializable]
	public class ConfigCustomOptions : SingleFileObject<ConfigCustomOptions>
	{
		private static ConfigCustomOptions _I;

		public static ConfigCustomOptions I
		{
			get
			{
				// The first access loads from the file, and later accesses return the same cached
				// object, with no locking.
				return _I ?? (_I = (new ConfigCustomOptions()).Load());
			}
		}

		public static ConfigCustomOptions Instance => I;

		public ConfigCustomOptions()
			: base(new SaveLoadObjectJson(), Environment.CurrentDirectory + @"\Config\CustomOptions.cg")
		{ }

		public DateTime? IPokerAmountWonExcludesReturnedBetStartDate { get; set; }

		public DateTime? IPokerAmountWonExcludesReturnedBetEndDate { get; set; }
	}
}
