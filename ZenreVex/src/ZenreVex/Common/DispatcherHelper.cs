/*
 * Runs actions on the application's UI dispatcher, which is captured once from Application.Current
 * when the type initializes and is null when no application exists.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace ZenreVex.Common
{
	public class DispatcherHelper
	{
		public static Dispatcher Dispatcher = Application.Current?.Dispatcher;

		public static DispatcherOperation Invoke(Action action, DispatcherPriority priority = DispatcherPriority.Normal)
		{
			if (Dispatcher != null)
			{
				// BeginInvoke queues the action and returns at once, even when the caller is
				// already on the UI thread.
				return Dispatcher?.BeginInvoke(priority, action);
			}
			else
			{
				if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
				{
					action();
					return null;
				}

				throw new InvalidOperationException("Should be called in STA thread");
			}
		}

		public static DispatcherOperation InvokeIfNotSTA(Action action, DispatcherPriority priority = DispatcherPriority.Normal)
		{
			// On the dispatcher's own thread the action runs inline and the method returns null.
			if (Dispatcher?.Thread == Thread.CurrentThread)
			{
				action();
				return null;
			}

			return Dispatcher?.BeginInvoke(priority, action);
		}

		public static bool IsMainThread()
		{
			return Dispatcher?.Thread == Thread.CurrentThread;
		}
	}
}
