/*
 * Decides whether an import has used too much memory, by comparing used memory with a fixed cap
 * and then with tiered thresholds. The less memory is still available, the lower the usage that
 * triggers the limit.
 */
using Common;

namespace ZenreVex.Database.Services
{
	public class ImportMemoryLimitPolicy : IMemoryLimitReachedPolicy
	{
		private readonly float _maxUsedMemoryLimit;

		public ImportMemoryLimitPolicy(float maxUsedMemoryLimit)
		{
			_maxUsedMemoryLimit = maxUsedMemoryLimit;
		}

		public bool IsOutOfMemoryLimit(float availableMemoryMb, float usedMemoryMb)
		{
			/* device with the allocates memory limit */
			if (usedMemoryMb > _maxUsedMemoryLimit) return true;


			/* generic devices */
			if (availableMemoryMb < 500 && usedMemoryMb > 1500) return true;
			// Tiers are checked in order, and any match returns true. For example, 900 MB
			// available and 3500 MB used fails the first tier but matches this one.
			if (availableMemoryMb < 1000 && usedMemoryMb > 3000) return true;
			if (availableMemoryMb < 2000 && usedMemoryMb > 5000) return true;
			if (availableMemoryMb < 3000 && usedMemoryMb > 6000) return true;
			if (availableMemoryMb < 4000 && usedMemoryMb > 7000) return true;
			if (availableMemoryMb < 8000 && usedMemoryMb > 12000) return true;

			return false;
		}
	}
}
