/*
 * Holds one HandRecord in a mutable field, and TableContext's StateCallback takes it as its
 * argument.
 */
using HandModels;

namespace Placeholders
{
	public class HandStateHolder
	{
		public HandRecord Hand;
	}
}
