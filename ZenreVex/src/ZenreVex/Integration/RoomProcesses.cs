/*
 * Determines the poker room from a running process's name, compared in lowercase, with several
 * names mapping to one room. The name "poker" is resolved by looking in its main module's folder.
 * Unknown names, and a missing or empty folder, throw InvalidOperationException.
 */
using System.IO;
using System.Linq;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Integration
{
    public static class RoomProcesses
    {
        public static Rooms GetRoomByProcessId(int processId)
        {
            var process = System.Diagnostics.Process.GetProcessById(processId);
            // ProcessName carries no ".exe" extension, so the cases are bare names.
            switch (process.ProcessName.ToLower())
            {
                case "pokerstars":
                case "fulltilt":
                    return Rooms.PokerStars;
                case "winamax poker":
                    return Rooms.Winamax;
                case "planetwin365":
                    return Rooms.PlanetWin365;
                case "gameclient":
                    return Rooms.TigerGaming;
                case "pppoker":
                    return Rooms.PPPoker;
                case "upoker":
                    return Rooms.UPoker;
                case "9stackspokerpro":
                    return Rooms.NineStacks;
                case "pokerbaazi":
                    return Rooms.Baazi;
                case "kkteenpatti":
                    return Rooms.KKPoker;
                case "mppoker":
                case "redkingspoker":
                    return Rooms.Microgaming;
                case "pokerclient":
                    return Rooms.IPoker;
                case "poker":
                    string folder = Path.GetDirectoryName(process.MainModule?.FileName);
                    if (folder == null || DirectoryHelper.NotExistOrEmpty(folder))
                    {
                        throw new System.InvalidOperationException(
                            $"Failed to detect room by processId={processId}, processName = {process.ProcessName} because its root directory doesn't exists or empty");
                    }
                    // Any top-level file starting with "Qt", e.g. a Qt library beside the exe,
                    // means Pacific; otherwise the room is Adda52.
                    if(Directory.GetFiles(folder, "Qt*", SearchOption.TopDirectoryOnly).Any())
                    {
                        return Rooms.Pacific;
                    }
                    return Rooms.Adda52;
                default:
                    throw new System.InvalidOperationException(
                        $"Failed to detect room by processId={processId}, processName = {process.ProcessName}");
            }
        }
    }
}
