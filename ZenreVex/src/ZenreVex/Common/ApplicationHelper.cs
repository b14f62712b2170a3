using System;
using System.Windows;
using Common;
using Common.CompositeEvents;

namespace ZenreVex.Common
{
	/// <summary>
	/// The process-wide start and shutdown state.
	/// </summary>
	public static class ApplicationHelper
	{
		public static DateTime DateStarted = DateTime.Now;

		public static bool IsUnhandledExceptionCatched;

		public static bool IsShuttingDown { get; private set; }

		/// <summary>
		/// Runs once: publishes ApplicationClosing so the workers stop and save, then ends the WPF
		/// application.
		/// </summary>
		public static void ShutDown()
		{
			if (IsShuttingDown)
				return;

			IsShuttingDown = true;
			LogSessions.Main.LogMessage("Application is shutting down");
			Workflow.GetEvent<ApplicationClosing>().Publish(null);

			var application = Application.Current;
			application?.Dispatcher.Invoke(() => application.Shutdown());
		}
	}
}
