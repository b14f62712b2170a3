/*
 * Reads a string from a callback repeatedly, sleeping between reads, until a non-null value passes
 * the validator or about two seconds pass; the async method runs that blocking loop on a task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace App.Hud.Display
{
	public class Poller
	{
		public async Task<string> PollAsync(Func<string> source, IValidator accept, int interval = 50)
		{
			string result = string.Empty;
			await Task.Factory.StartNew(delegate()
			{
				result = Poll(source, accept, interval, 2000);
			});
			return result;
		}
		public string Poll(Func<string> source, IValidator accept, int interval = 50, int timeout = 2000)
		{
			string text = source();
			int elapsed = 0;
			while (text == null || !accept.Validate(text))
			{
				Thread.Sleep(interval);
				elapsed += interval;
				text = source();
				// The break comes after the re-read, so the last value is returned even if
				// rejected; with interval 50, the loop stops after 41 sleeps (elapsed 2050).
				if (elapsed > timeout)
				{
					break;
				}
			}
			return text;
		}
	}
}
