/*
 * Keeps the IScreenshotProcessor given to its constructor in a private read-only field, storing
 * null as given.
 */
namespace Placeholders
{
	public class ReaderHolder
	{
        private readonly IScreenshotProcessor _processor;

        public ReaderHolder(IScreenshotProcessor processor)
        {
            this._processor = processor;
        }
	}
}
