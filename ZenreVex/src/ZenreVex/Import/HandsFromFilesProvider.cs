/*
 * Turns hand-history files on disk into parsed hand records, lazily. The directory methods collect
 * .txt and .xml files recursively and pass each path to a per-file method. Each per-file method
 * first checks whether the file is XML. XML files are split into one document per game by
 * GetHhFromIpokerFile. Other files are read hand by hand through HhFromFileEnumerator. Nearly
 * everything is built with yield or deferred LINQ, so files are opened only as the caller
 * enumerates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using HandModels;
using Common;
using ZenreVex.Database;

namespace ZenreVex.Import
{
    public class HandsFromFilesProvider
    {
        /// <summary>
        /// The observer hears about a file only after every hand in it has been yielded and
        /// consumed. If the caller stops partway through a file, that file is never reported.
        /// </summary>
        public static IEnumerable<HandLightParseResult> GetHandsLightFromDirectory(string dirPath, IProcessedFileObserver iProcessedFileObserver = null)
        {
            foreach (var hhFile in GetHhFiles(dirPath))
            {
                foreach (var handLightParseResult in GetHandsLightFromFile(hhFile))
                {
                    yield return handLightParseResult;
                }
                iProcessedFileObserver?.OnFileProcessed(hhFile);
            }
        }

        public static IEnumerable<string> GetHhFiles(string dirPath)
        {
            try
            {
                if (!Directory.Exists(dirPath))
                    return Enumerable.Empty<string>();

                // GetFiles runs immediately inside the try, so listing errors are caught here, but
                // the Where filter is deferred. The ToLower call makes the match case-insensitive:
                // "Hand.TXT" is kept and "a.log" is dropped.
                return Directory.GetFiles(dirPath, "*", SearchOption.AllDirectories)
                    .Where(path => path.ToLower().EndsWith(".txt") || path.ToLower().EndsWith(".xml"));
            }
            catch (Exception e)
            {
                LogSessions.Import.LogException("in HandsFromFilesProvider.GetHhFiles", e);
            }

            // A listing error produces the same empty result as a missing directory, so callers
            // cannot tell the two apart.
            return new List<string>();
        }

        public static IEnumerable<HandRecord> GetHandsExludingTempData(string dir)
        {
            return GetHhFilesExcludingTempData(dir).SelectMany(GetHandsFromFile);
        }

        public static IEnumerable<HandLightParseResult> GetHandsLightExludingTempData(string dirPath)
        {
            return GetHhFilesExcludingTempData(dirPath).SelectMany(GetHandsLightFromFile);
        }

        public static IEnumerable<string> GetHhFilesExcludingTempData(string dirPath)
        {
            // This is a plain, case-sensitive substring test with backslash separators, so it
            // matches only paths written in that exact form.
            return GetHhFiles(dirPath).Where(path => !path.Contains(@"\History\TempData\"));
        }

        public static IEnumerable<HandLightParseResult> GetHandsLightFromFile(string file)
        {
            bool isInXmlFormat;
            try
            {
                // When format detection throws, the error is logged and the file yields nothing.
                // One unreadable file therefore ends only its own sequence, not a whole directory
                // enumeration.
                isInXmlFormat = FileHelper.IsInXmlFormat(file);
            }
            catch (Exception e)
            {
                LogSessions.Main.LogExceptionUnique("in GetHandsLightFromFile", e);
                yield break;
            }

            if (isInXmlFormat)
            {
                var enumByIpokerFile = GetHhFromIpokerFile(file);
                // Each game string is wrapped in a StringBuilder and split into strokes for the
                // light parser, with the room fixed to IPoker. NotNull drops games that fail to
                // parse.
                var handLightParseResults = enumByIpokerFile.Select(s => ParseLightHelper.ParseLightOrCatch(new StringBuilder(s), Rooms.IPoker, s.GetStrokes()))
                    .NotNull();

                foreach (var handLightParseResult in handLightParseResults)
                {
                    yield return handLightParseResult;
                }

                yield break;
            }

            // The using declaration disposes the enumerator when the loop finishes or when the
            // caller disposes this iterator early.
            using var hhFromFile = new HhFromFileEnumerator(file);

            while (hhFromFile.MoveNext())
            {
                StringBuilder hhText = hhFromFile.Current;
                List<string> currentHhStrokes = hhFromFile.CurrentHhStrokes;
                // Unlike the XML branch, this call passes the strokes the enumerator collected and
                // a null room.
                var handLightParseResult = ParseLightHelper.ParseLightOrCatch(hhText, currentHhStrokes, null);
                if (handLightParseResult != null)
                    yield return handLightParseResult;
            }
        }

        public static IEnumerable<HandRecord> GetHandsFromDirectory(string dir)
        {
            // Unlike GetHhFiles, there is no try/catch here, so errors from listing the directory
            // propagate to the caller when this method is called.
            if (!Directory.Exists(dir))
                return new List<HandRecord>();

            var filesFromDir = Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(path => path.ToLower().EndsWith(".xml") || path.ToLower().EndsWith(".txt"));
            var handsFromDir = filesFromDir.SelectMany(GetHandsFromFile);
            return handsFromDir;
        }

        public static IEnumerable<HandRecord> GetHandsFromFile(string file)
        {
            bool isInXmlFormat;
            try
            {
                isInXmlFormat = FileHelper.IsInXmlFormat(file);
            }
            catch (Exception e)
            {
                LogSessions.Main.LogExceptionUnique("in GetHandsFromFile", e);
                yield break;
            }

            if (isInXmlFormat)
            {
                var enumByIpokerFile = GetHhFromIpokerFile(file);
                // The room is fixed to IPoker, and NotNull drops games for which Parse returned
                // null.
                var hands = enumByIpokerFile.Select(s => HandRecord.Parse(s, null, null, Rooms.IPoker, false))
                    .NotNull();

                foreach (var hand in hands)
                {
                    yield return hand;
                }

                yield break;
            }

            using var hhFromFile = new HhFromFileEnumerator(file);

            while (hhFromFile.MoveNext())
            {
                StringBuilder hhText = hhFromFile.Current;
                List<string> currentHhStrokes = hhFromFile.CurrentHhStrokes;
                HandRecord hand = HandRecord.Parse(hhText, currentHhStrokes, null, null, false, false);
                if (hand != null)
                    yield return hand;
            }
        }

        /// <summary>
        /// Format-detection errors are still logged and end the sequence quietly. Only the XML
        /// branch uses ParseOrThrow; text-format hands go through Parse, with one fewer argument
        /// than in GetHandsFromFile.
        /// </summary>
        public static IEnumerable<HandRecord> GetHandsFromFileOrThrow(string file)
        {
            bool isInXmlFormat;
            try
            {
                isInXmlFormat = FileHelper.IsInXmlFormat(file);
            }
            catch (Exception e)
            {
                LogSessions.Main.LogExceptionUnique("in GetHandsFromFile", e);
                yield break;
            }

            if (isInXmlFormat)
            {
                var enumByIpokerFile = GetHhFromIpokerFile(file);
                var hands = enumByIpokerFile.Select(s => HandRecord.ParseOrThrow(s, null, null, Rooms.IPoker, false))
                    .NotNull();

                foreach (var hand in hands)
                {
                    yield return hand;
                }

                yield break;
            }

            using var hhFromFile = new HhFromFileEnumerator(file);

            while (hhFromFile.MoveNext())
            {
                StringBuilder hhText = hhFromFile.Current;
                List<string> currentHhStrokes = hhFromFile.CurrentHhStrokes;
                HandRecord hand = HandRecord.Parse(hhText, currentHhStrokes, null, null, false);
                if (hand != null)
                    yield return hand;
            }
        }

        public static IEnumerable<HhStrokes> GetHhFromFile(string filePath)
        {
            // There is no try/catch here, so a failure in format detection reaches the caller on
            // the first MoveNext.
            if (FileHelper.IsInXmlFormat(filePath))
            {
                var hhList = GetHhFromIpokerFile(filePath);
                foreach (var hh in hhList)
                {
                    yield return new HhStrokes
                    {
                        Hh = new StringBuilder(hh),
                        Strokes = hh.GetStrokes()
                    };
                }

                yield break;
            }

            using var hhFromFile = new HhFromFileEnumerator(filePath);
            // The enumerator stays alive until this loop finishes, because the using declaration
            // covers the foreach that yields each item.
            var hhStrokesEnumeration = hhFromFile.ToHhStrokesEnumeration();

            foreach (HhStrokes hhStrokese in hhStrokesEnumeration)
            {
                yield return hhStrokese;
            }
        }

        /// <summary>
        /// Returns each game as a standalone XML string: the file's general node followed by one
        /// game element, both wrapped in a root node. FileShare.ReadWrite lets the file be read
        /// while another process still has it open for writing.
        /// </summary>
        public static IEnumerable<string> GetHhFromIpokerFile(string filePath)
        {
            const string startGeneralNode = "<general>";
            const string endGeneralNode = "</general>";
            const string gameNode = "<game gamecode=";
            const string endGameNode = "</game>";

            using (var fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var sr = new StreamReader(fs))
            {
                // The whole file is read into memory before splitting, so memory use grows with
                // the file size.
                var txt = sr.ReadToEnd().Trim();
                //By iPoker FireFox format:
                //<general>-- IPOKER GENERAL --</general>
                //<game>
                //<head>HEAD TEXT</head>
                //<body>BODY TEXT</body>
                //</game>
                var generalStr = txt.BetweenFirstAndNext(startGeneralNode, endGeneralNode);

                // A file with no general node yields no games.
                if (generalStr != null)
                {
                    //There can be many games in one file.
                    //The games can be separated with any symbols
                    generalStr = generalStr.PackIntoXmlNode("general");
                    var indexOfStartGameNode = txt.IndexOf(gameNode, StringComparison.Ordinal);
                    // The loop ends once IndexOf returns -1, meaning no further game start
                    // remains.
                    while (indexOfStartGameNode > 0)
                    {
                        var indexOfEndGameNode = txt.IndexOf(endGameNode, indexOfStartGameNode, StringComparison.Ordinal);
                        // A game start with no closing tag after it ends the scan, and the partial
                        // game is dropped.
                        if (indexOfEndGameNode < 0)
                            break;
                        var sb = new StringBuilder(generalStr);
                        // The substring runs from "<game gamecode=" up to, but not including,
                        // "</game>", and the closing tag is then appended. For example, with a
                        // start of 100 and an end of 400, this copies 300 characters and adds
                        // "</game>".
                        sb.Append(txt.Substring(indexOfStartGameNode, indexOfEndGameNode - indexOfStartGameNode) + endGameNode);

                        //Find next game
                        indexOfStartGameNode = txt.IndexOf(gameNode, indexOfEndGameNode, StringComparison.Ordinal);

                        // The StreamReader stays open across these yields and closes when
                        // enumeration completes or the iterator is disposed.
                        yield return sb.ToString().PackIntoRootNode();
                    }
                }
            }
        }
    }
}
