/*
 * Dialog view model contract: success and cancel events plus a covariant result.
 */
using System;

namespace Common {
	public interface IDialogViewModel<out T> {
		event Action DialogSuccess;
		event Action DialogCanceled;

		T DialogResult { get; }
	}
}
