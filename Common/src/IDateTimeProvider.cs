/*
 * Abstracts reading the current time behind a read-only Now property.
 */
using System;

namespace Common {
	public interface IDateTimeProvider {
		DateTime Now { get; }
	}
}
