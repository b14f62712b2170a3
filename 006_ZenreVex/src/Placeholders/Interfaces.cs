using ZenreVex.HandScreening.Ocr;

namespace Placeholders
{
	/// <summary>
	/// Covariant in T0 (out), so a provider of a derived type can be used where a provider of its
	/// base type is expected.
	/// </summary>
	public interface IProvider<out T0>
	{
		T0 Current { get; }
		bool HasNext { get; }
		/// <summary>
		/// A read-only property named Advance; it is read, not called, so reading it may move the
		/// provider forward.
		/// </summary>
		bool Advance { get; }
	}


	public interface ICountable
	{
		int Count { get; }
	}

	public interface IListener
	{
		/// <summary>
		/// Called with one DumpData per notification.
		/// </summary>
		void Notify(DumpData hand);
	}

	public interface IHandler
	{
		/// <summary>
		/// Receives one RawMessage per call.
		/// </summary>
		void Handle
(RawMessage cgy);
	}

	public interface IScreenshotProcessor
	{
		void Process
(ScreenShot ss);
	}
}
