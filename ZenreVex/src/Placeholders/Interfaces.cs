/*
 * Declares contracts for an item provider, a counter, and callbacks taking DumpData, RawMessage or
 * ScreenShot values.
 */
using ZenreVex.HandScreening.Ocr;

namespace Placeholders
{
	/// <summary>
	/// The out modifier makes this covariant, so an IProvider&lt;string&gt; can be used as an
	/// IProvider&lt;object&gt;.
	/// </summary>
	public interface IProvider<out T0>
	{
		T0 Current();
		bool HasNext();
		bool Advance();
	}


	public interface ICountable
	{
		int Count();
	}

	public interface IListener
	{
		void Notify(DumpData hand);
	}

	public interface IHandler
	{
		void Handle
(RawMessage cgy);
	}

	public interface IScreenshotProcessor
	{
		void Process
(ScreenShot ss);
	}
}
