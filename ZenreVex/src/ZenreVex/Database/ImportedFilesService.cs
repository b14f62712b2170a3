/*
 * Records which files have already been imported by keeping each path's last-write time and size
 * in an imported_files table. IsFileImported reads the file's current values from disk through
 * ImportedFileInfo.FromFile and compares them with the stored row. MarkFileAsImported stores the
 * current values through update_imported_file, so a file that later changes size or time counts as
 * not imported again.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using Npgsql;

namespace ZenreVex.Database
{
	public class ImportedFilesService
	{
		/// <summary>
		/// Any exception from IsFileImported, including the IOException for an unreadable file,
		/// becomes the caller-chosen exceptionResult.
		/// </summary>
		public static bool IsFileImportedOrCatch(string filePath, bool exceptionResult)
		{
			try
			{
				return IsFileImported(filePath);
			}
			catch (Exception)
			{
				return exceptionResult;
			}
		}

		public static bool IsFileImported(string filePath)
		{
			var fi = ImportedFileInfo.FromFile(filePath);

			// FromFile gives null for a missing or unreadable file, so that case is reported as an
			// error here rather than as "not imported".
			if (fi == null)
				throw new IOException("Can't read fileinfo for " + filePath);

			var impotedFileInfo = GetImpotedFileInfoFromDb(filePath);
			if (impotedFileInfo == null)
				return false;

			// The size must match exactly, while the times only need to be within AlmostEqual's
			// tolerance of 1000.
			return impotedFileInfo.Size == fi.Size
				&& impotedFileInfo.LastModified.AlmostEqual(fi.LastModified, 1000d);
		}

		public static void MarkFileAsImported(string filePath)
		{
			if (filePath == null)
				throw new ArgumentNullException("filePath");

			var fi = ImportedFileInfo.FromFile(filePath);
			// A file that has vanished or cannot be read is skipped without marking.
			if(fi == null)
				return;

			MarkFileAsImported(fi);
		}

		public static void MarkFileAsImported(ImportedFileInfo fileInfo)
		{
			if (fileInfo == null)
				throw new ArgumentNullException("fileInfo");

			// The timestamp is written into the SQL text with the invariant culture and the size
			// as a number; only the path is passed as a parameter.
			global::Common.QueryExtensions.ExecuteNonQuery(
				string.Format("SELECT update_imported_file(@filePath,timestamp '{0}', {1})::TEXT",
							fileInfo.LastModified.ToString(DateTimeHelper.Format_yyyy_mm_dd_H_mm_ss, CultureInfo.InvariantCulture),
							fileInfo.Size),
				new NpgsqlParameter("filePath", fileInfo.FilePath));
		}

		public static ImportedFileInfo GetImpotedFileInfoFromDb(string filePath)
		{
			if (filePath == null)
				throw new ArgumentNullException("filePath");

			// The stored date comes back as text in SelectPgFormat and is parsed back with
			// DateTimeHelper.Parse; FirstOrDefault yields null when no row has this path.
			return global::Common.QueryExtensions.ExecuteQuery("SELECT to_char(last_modified_date, '" + DateTimeHelper.SelectPgFormat + "') , file_size "
															  + "FROM imported_files "
															  + "WHERE file_path = '" + PgDatabaseHelper.ReplacePgChars(filePath) + "'",
					h => new ImportedFileInfo
					{
						FilePath = filePath,
						LastModified = DateTimeHelper.Parse(h[0].ToString()),
						Size = Convert.ToInt64(h[1])
					}).FirstOrDefault();
		}
	}

	public class ImportedFileInfo
	{
		public static ImportedFileInfo FromFile(string filePath)
		{
			try
			{
				FileInfo fi = new FileInfo(filePath);
				// UTC write time is used, and MarkFileAsImported stores this same value, so stored
				// and current times are compared in the same zone.
				return File.Exists(filePath) ? new ImportedFileInfo
				{
					FilePath = filePath,
					LastModified = fi.LastWriteTimeUtc,
					Size = fi.Length
				} : null;
			}
			catch (Exception e)
			{
				LogSessions.Import.LogExceptionUnique("in GetImportedFileInfo", e);
				return null;
			}
		}

		public string FilePath;
		public DateTime LastModified;
		public long Size;
	}
}
