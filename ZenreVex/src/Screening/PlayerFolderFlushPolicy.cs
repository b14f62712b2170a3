/*
 * Flush policy that writes one table's buffered logs into a folder under a root path. The folder
 * starts as root\<window handle> and is renamed once hero names are learned from incoming hands.
 * The constructor registers AddHandBase with the table context, which then changes _path under a
 * lock. ShouldFlush and BuildFileName are called by ScreenLogBuffer to decide when to write and
 * where to write.
 */
using System;
using System.Collections.Generic;
using Gurock.SmartInspect;
using HandFrameBuilding;
using Placeholders;

namespace Screening
{
    public class PlayerFolderFlushPolicy : IFlushPolicy
    {
        private string _path;
        private readonly string _rootLogFolderPath;
        private readonly IntPtr _hwnd;
        private string handsStr;
        private DateTime _startGrabbingTime;
        private readonly List<string> HeroBase = new List<string>();
        private object locker = new object();

        public PlayerFolderFlushPolicy(string path, IntPtr hwnd, TableContext tableContext, DateTime startGrabbingTime)
        {
            _path = path;
            _hwnd = hwnd;
            tableContext.AddGameNumberHandler(AddHandBase);
            _path = path + "\\" + _hwnd.ToString();
            _rootLogFolderPath = path;
            _startGrabbingTime = startGrabbingTime;

        }
        /// <summary>
        /// Each new non-blank hero name extends a comma-separated list, and the target becomes
        /// root\&lt;names&gt;\&lt;start time as HH.mm.ss&gt;. With hero A the folder becomes
        /// root\A\HH.mm.ss; a later hero B gives root\A, B\HH.mm.ss. The existing folder is moved
        /// only while _path still ends with the handle, so after the first rename later files go to
        /// the new path without a move.
        /// </summary>
        private void AddHandBase(LiveHandReceivedArgs handReceived)
        {
            lock (locker)
            {
                try
                {
                    string heroName = handReceived.Hand?.Info?.VariantInfo?.HeroName;
                    if (!string.IsNullOrWhiteSpace(heroName) && !HeroBase.Contains(heroName))
                    {
                        HeroBase.Add(heroName);
                        handsStr = handsStr != null ? $"{handsStr}, {heroName}" : $"{heroName}";
                        string dir = $@"{_rootLogFolderPath}\{handsStr}\{_startGrabbingTime:HH.mm.ss}";

                        if (_path.EndsWith($"\\{_hwnd}")
                            && System.IO.Directory.Exists(_path))
                        {
                            System.IO.Directory.Move(_path, dir);
                        }
                        _path = dir;
                    }
                }
                catch (Exception exception)
                {
                    // Failures such as a failed directory move are logged as warnings and
                    // swallowed, so hand processing continues and _path may keep its old value.
                    handReceived.TableCtx.Logger?.LogExceptionUnique($"in PokerMasterReleaseFlushPolicy.HandStateScreenedHandler",
                        exception, null, Level.Warning);
                }
            }
        }

        /// <summary>
        /// Only screens count toward the threshold of 100; dumps and text entries do not trigger a
        /// flush.
        /// </summary>
        public bool ShouldFlush(ScreenLogBuffer log)
        {
            return log.ScreenCount >= 100;
        }

        public string BuildFileName(ScreenLogBuffer log)
        {
            // The name is made of the current ticks and the entry count. The "z" suffix is added
            // while IsEnabled is true, which is always, so the buffer takes its zipped path.
            return $"{_path}\\{DateTime.Now.Ticks} [{log.Count}].logobj{ (IsEnabled ? "z" : null)}";
        }

        public bool IsEnabled => true;
    }
}
