/*
 * Decides, from available and used memory in megabytes, whether a limit is exceeded.
 */
namespace Common {
	public interface IMemoryLimitReachedPolicy {
		bool IsOutOfMemoryLimit(float availableMemoryMb, float usedMemoryMb);
	}
}
