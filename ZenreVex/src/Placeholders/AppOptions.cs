/*
 * Caches whether the GUID stored under "appoptions" exists and equals the one under "appoptionsx".
 * SetOptionsEnabled(true) copies the first GUID into the second, which turns the flag on.
 */
namespace Placeholders
{
	using System;

	using App.Choices;

	public class AppOptions
	{
		private static bool? _optionsEnabled;

		public static bool GetOptionsEnabled()
		{
			if (!_optionsEnabled.HasValue)
			{
				Guid? options = GuidStorage.Read("appoptions");
				_optionsEnabled = options.HasValue && options == GuidStorage.Read("appoptionsx");
			}

			return _optionsEnabled.Value;
		}

		public static void SetOptionsEnabled(bool enabled)
		{
			Guid? options = GuidStorage.Read("appoptions");
			if (enabled && options.HasValue)
			{
				_optionsEnabled = true;
				GuidStorage.Write(options.Value, "appoptionsx");
			}
		}
	}
}
