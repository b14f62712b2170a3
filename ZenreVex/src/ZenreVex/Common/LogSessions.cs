using System;
using System.Collections.Concurrent;
using System.IO;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Config;

namespace ZenreVex.Common
{
	/// <summary>
	/// The program's named log sessions. All of them write through SiAuto.Si into one log file per
	/// start under LogsDirectory once Enable has run.
	/// </summary>
	public static class LogSessions
	{
		private static readonly ConcurrentDictionary<string, SessionAdvanced> sessions = new ConcurrentDictionary<string, SessionAdvanced>();

		public static readonly string LogsDirectory = Environment.CurrentDirectory + "\\logs";

		public static SessionAdvanced Main => Logger.Main;
		public static readonly SessionAdvanced Hud = GetSession("Hud");
		public static readonly SessionAdvanced Update = GetSession("Update");
		public static readonly SessionAdvanced Config = GetSession("Config");
		public static readonly SessionAdvanced Database = GetSession("Database");
		public static readonly SessionAdvanced PokerMaster = GetSession("PokerMaster");
		public static readonly SessionAdvanced Import = GetSession("Import");
		public static readonly SessionAdvanced AutoImport = GetSession("AutoImport");
		public static readonly SessionAdvanced Live = GetSession("Live");
		public static readonly SessionAdvanced Replayer = GetSession("Replayer");
		public static readonly SessionAdvanced RangeResearch = GetSession("RangeResearch");
		public static readonly SessionAdvanced Editor = GetSession("Editor");
		public static readonly SessionAdvanced Screening = GetSession("Screening");
		public static readonly SessionAdvanced UserActions = GetSession("UserActions");

		/// <summary>
		/// One session per name, created on first request; no name means Main.
		/// </summary>
		public static SessionAdvanced GetSession(string name)
		{
			return name == null ? Main : sessions.GetOrAdd(name, n => new SessionAdvanced(SiAuto.Si, n));
		}

		public static SessionAdvanced GetTableSession(IntPtr tableHwnd) => GetSession("Table " + tableHwnd.ToString("X"));

		public static SessionAdvanced GetPokerMasterTableSession(IntPtr tableHwnd) => GetSession("PokerMaster table " + tableHwnd.ToString("X"));

		/// <summary>
		/// Opens this start's log file and switches the optional sessions as ConfigLogging says.
		/// </summary>
		public static void Enable()
		{
			Directory.CreateDirectory(LogsDirectory);
			SiAuto.Si.Connections = $"file(filename=\"{LogsDirectory}\\{DateTime.Now:yyyy-MM-dd HH-mm-ss}.sil\", append=true)";
			SiAuto.Si.Enabled = true;

			Hud.Active = ConfigLogging.I.EnableHudLogging;
			AutoImport.Active = ConfigLogging.I.EnableAutoImportLogging;
			Database.Active = ConfigLogging.I.EnableDatabaseLogging;
		}

		public static void OnStart()
		{
			Main.LogMessage($"Application started: {Environment.OSVersion}, {(IntPtr.Size == 8 ? "x64" : "x86")} process, working directory \"{Environment.CurrentDirectory}\"");
		}
	}
}
