/*
 * Builds timestamped log paths under the working directory's logs folder, and deletes matching
 * files more than two days old.
 */
using System;
using System.IO;
using System.Linq;

namespace ZenreVex
{
    public class DatabaseLogFilesHelper
    {
        public static string GetLogFileName()
        {
            // The general date/time pattern depends on culture; slashes and colons are replaced so
            // the text fits in a file name.
            var dateString = DateTime.Now.ToString(@"g").Replace(@"/", "_").Replace(@":", "_");
            var logFileName = $@"\logs\pgsqllog_{dateString}.txt";
            return Environment.CurrentDirectory + logFileName;
        }

        public static void RemoverExpiredLogFiles()
        {
            var dir = $@"{Environment.CurrentDirectory}\logs";
            // Subfolders are searched too; a file is deleted when its path contains the prefix and
            // it was created over two days ago.
            if (Directory.Exists(dir))
                Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                    .Where(a => a.Contains(@"pgsqllog_"))
                    .Where(a => File.GetCreationTime(a) < DateTime.Now.AddDays(-2))
                    .ToList()
                    .ForEach(File.Delete);
        }
    }
}
