/*
 * Declares plain record types for time spans and logs. RecordLog.Append is the only method here
 * that stores anything, and it adds one LogRecord per call.
 */
using ZenreVex.Config;
using ZenreVex.HandScreening;
using ZenreVex.ParseAndProcess;
using ZenreVex.Properties;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Placeholders;
using HandFrameBuilding;
using ZenreVex;
using JalriVo;

namespace App.Hud.Display
{
	public class TimeRange
	{
		public long Begin;
		public long End;
	}

	public class EventLog
	{
		public void Record(FrameAction cardsSet, long updatedBundle)
		{
			
		}
		public List<LogEntry> entries = new List<LogEntry>();
	}

	public class LogEntry
	{
		public FrameAction Action;

		public long timestamp;
		public DateTime createdAt;
	}

	public class RecordLog
	{
		public void Append(TableState Notify, long updatedBundle)
		{
			// DateTime.Now is local time, so records made across a clock or daylight-saving change
			// may not sort in call order. The value and source are stored as given.
			records.Add(new LogRecord { time = DateTime.Now, Value = updatedBundle, source = Notify });
		}
		public List<LogRecord> records = new List<LogRecord>();
	}

	public class LogRecord
	{
		public long Value;
		public DateTime time;
		public TableState source;
	}
}
