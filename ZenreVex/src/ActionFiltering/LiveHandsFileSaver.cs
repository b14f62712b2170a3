/*
 * Appends rendered hand histories to per-table text files laid out as table, year, month, day and
 * type.txt under a supplied folder or RootFolder, and answers whether a game number already
 * appears in such a file. SaveLiveHh writes under one lock per instance, while IsSaved reads
 * without taking it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common;
using JalriVo.LiveActions;

namespace ActionFiltering
{
    public class LiveHandsFileSaver : ILiveHandsSaver
    {
        public string RootFolder = null;
        
        /// <summary>
        /// Object for thread safety
        /// </summary>
        private readonly object syncRoot = new object();

        public LiveHandsFileSaver(string rootFolder)
        {
            RootFolder = rootFolder;
        }

        /// <summary>
        /// Save live hh to file
        /// </summary>
        /// <param name="dirPath">If null, then filepath is default</param>
        public void SaveLiveHh(string hh, DateTime handdate, string type, string tableName, string dirPath = null)
        {
            // The lock covers path building, directory creation and the append, so two calls on
            // this instance never interleave their writes.
            lock (syncRoot)
            {
                string filePath = (dirPath ?? RootFolder) + "\\" + BuildRelativePath(handdate, type, tableName);

                try
                {
                    DirectoryHelper.CreateIfNotExists(FileHelper.GetDirFromPath(filePath));

                    if (File.Exists(filePath))
                    {
                        // An existing file gets a blank line between hands; a new file starts
                        // directly with the hand.
                        File.AppendAllText(filePath, Environment.NewLine + Environment.NewLine + hh);
                    }
                    else
                    {
                        File.AppendAllText(filePath, hh);
                    }
                }
                catch (IOException)
                {
                    // On an IOException the same steps run once more after a 100 ms wait; a second
                    // failure propagates to the caller.
                    Task.Delay(100).Wait();

                    DirectoryHelper.CreateIfNotExists(FileHelper.GetDirFromPath(filePath));
                    
                    if (File.Exists(filePath))
                    {
                        File.AppendAllText(filePath, Environment.NewLine + Environment.NewLine + hh);
                    }
                    else
                    {
                        File.AppendAllText(filePath, hh);
                    }
                }
            }
        }

        public bool IsSaved(long gameNumber, DateTime handDate, string type, string tableName, string dirPath = null)
        {
            string filePath = (dirPath ?? RootFolder) + "\\" + BuildRelativePath(handDate, type, tableName);
            if (!File.Exists(filePath))
            {
                return false;
            }

            string gameNumberText = gameNumber.ToString();

            // Matches any line that contains the digits as a substring, so game number 123 also
            // matches a line holding 41234.
            return (from line in File.ReadLines(filePath) 
                where line.Contains(gameNumberText) select line).Any();
        }

        /// <summary>
        /// The whole relative path, separators included, goes through
        /// ReplaceRestrictedCharsInFileName; month and day are unpadded, so month 3 and day 5 give
        /// 3\5 rather than 03\05.
        /// </summary>
        private static string BuildRelativePath(DateTime handDate, string type, string tableName)
        {
            return
                FileHelper.ReplaceRestrictedCharsInFileName(string.Format("{0}\\{1}\\{2}\\{3}\\{4}.txt",
                    tableName, handDate.Year, handDate.Month, handDate.Day, type));
        }
    }
}
