/*
 * Extension methods on SideSoftware give each tool a short label, group tools into Pacific and
 * caption families, and resolve the poker room a tool serves. ToRoom picks the room straight from
 * the enum for known tools and otherwise asks which room process owns the table window, so only
 * that path uses the window handle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Common;
using Common.WinApiHelper;
using ZenreVex.Integration;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    public static class SideSoftwareExtensions
    {
        /// <summary>
        /// Some tools share a label: both Pacific captions give 888C, the three CalsaLia values
        /// give CL, and both AirCaller values give AC. Any value not listed, FullTiltCaption among
        /// them, throws NotImplementedException.
        /// </summary>
        public static string ToAbbr(this SideSoftware ss)
        {
            switch (ss)
            {
                case SideSoftware.StarsHelper:
                    return "SH";
                case SideSoftware.SessionLord:
                    return "SL";
                case SideSoftware.PacificCaption:
                    return "888C";
                case SideSoftware.PartyCaption:
                    return "PC";
                case SideSoftware.IPokerTools:
                    return "IPT";
                case SideSoftware.PacificCaption2:
                    return "888C";
                case SideSoftware.StarsCaption:
                    return "SC";
                case SideSoftware.WPNTools:
                    return "WPNTools";
                case SideSoftware.MPNTools:
                    return "MPNTools";
                case SideSoftware.TableOptimizer:
                    return "TO";
                case SideSoftware.TableTamer:
                    return "TM";
                case SideSoftware.SitMobster:
                    return "SM";
                case SideSoftware.AceMatrix:
                    return "AM";
                case SideSoftware.CalsaLia:
                case SideSoftware.CalsaLiaPostFlop:
                case SideSoftware.CalsaLiaNextHand:
                    return "CL";
                case SideSoftware.AdvAutoFold:
                    return "AAF";
                case SideSoftware.SplitUiPlayer:
                    return "SUP";
                case SideSoftware.ChipzoneAutoPlayer:
                    return "CAP";
                case SideSoftware.AirCallerFhUi:
                case SideSoftware.AirCaller:
                    return "AC";
                case SideSoftware.PartyCaptionHandHistory:
                    return "PCHH";
                default:
                    throw new NotImplementedException();
            }
        }

        public static bool IsPacific(this SideSoftware ss)
        {
            return ss == SideSoftware.PacificCaption2 || ss == SideSoftware.PacificCaption;
        }

        /// <summary>
        /// A superset of IsPacific that adds FullTiltCaption and StarsCaption, so every Pacific
        /// tool is also a caption.
        /// </summary>
        public static bool IsCaption(this SideSoftware ss)
        {
            return ss == SideSoftware.PacificCaption2 || ss == SideSoftware.PacificCaption || ss == SideSoftware.FullTiltCaption || ss == SideSoftware.StarsCaption;
        }

        /// <summary>
        /// Several tools can map to one room. A tool not listed (the program's own tools among
        /// them) serves the room whose client owns the table window; a window of no room client
        /// throws InvalidOperationException.
        /// </summary>
        public static Rooms ToRoom(this SideSoftware sideSoftware, IntPtr tableHwnd)
        {
            // Tools tied to one room resolve without touching the window handle.
            switch (sideSoftware)
            {
                case SideSoftware.StarsHelper:
                case SideSoftware.SitMobster:
                case SideSoftware.SessionLord:
                case SideSoftware.StarsCaption:
                case SideSoftware.TableOptimizer:
                    return Rooms.PokerStars;
                case SideSoftware.PartyCaption:
                case SideSoftware.PartyCaptionHandHistory:
                case SideSoftware.AdvAutoFold:
                    return Rooms.PartyPoker;
                case SideSoftware.PacificCaption:
                case SideSoftware.PacificCaption2:
                    return Rooms.Pacific;
                case SideSoftware.IPokerTools:
                    return Rooms.IPoker;
                case SideSoftware.WPNTools:
                case SideSoftware.TableTamer:
                    return Rooms.WinningPokerNetwork;
                case SideSoftware.MPNTools:
                    return Rooms.Microgaming;
                default:
                    // Takes the process id that owns tableHwnd and maps it to a room through
                    // RoomProcesses.
                    return RoomProcesses.GetRoomByProcessId(SafeNativeMethods.GetWindowProcessId(tableHwnd));
            }
        }

        public static string DownloadUrlEn(this SideSoftware ss)
        {
            return "http://google.com";
        }

        public static string DownloadUrlRu(this SideSoftware ss)
        {
            return "http://google.com";
        }
    }
}
