/*
 * Keeps the table themes a replay view can be drawn with: a fixed set of built-in themes and any
 * extra themes read from folders under the themes directory. Both lists are static, so every
 * caller in the process sees the same entries. The static constructor fills the built-in list
 * before any static member is used. LoadProfiles must be called to fill the folder list; until
 * then GetReplayerProfile can only return built-in themes. Lookups go by a key that LoadProfiles
 * derives from each folder's path, so a folder can stand in for a built-in theme by having a
 * matching name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// Holds table themes in two static lists shared by the whole application: built-in defaults
    /// and themes read from theme folders.
    /// </summary>
    public class ReplayerProfileRepository
    {
        /// <summary>
        /// Themes read from disk by LoadProfiles. Each call appends and never clears, so a second
        /// call adds a second entry per folder. Lookups then return the earlier one.
        /// </summary>
        public static List<ReplayerProfile> Profiles = new List<ReplayerProfile>();
        /// <summary>
        /// Built-in themes, set only by the static constructor.
        /// </summary>
        public static List<ReplayerProfile> DefaultProfiles;
        
        /// <summary>
        /// A missing themes directory is not an error; the method returns with nothing added. Only
        /// direct subfolders are tried, one theme each, and nested folders are not searched.
        /// </summary>
        public static void LoadProfiles()
        {
            // Directory.GetDirectories throws when the path does not exist, so this check is what
            // turns a missing themes directory into a quiet no-op. The check is also false when
            // the path names a file rather than a folder, so that case adds nothing too.
            if(Directory.Exists(
                ReplayerPathProvider.ThemesDir))
            {
                // GetDirectories returns each subfolder as a path that starts with the ThemesDir
                // string as given, which is what lets the themes-directory part be taken out again
                // below. For example, with ThemesDir "C:\Themes", the folder "C:\Themes\Nova [PS]"
                // gives the key "\Nova [PS]", equal to the first built-in key. Folders are added
                // in the order this call returns them. That order decides which folder wins when
                // two produce the same key.
                foreach(string directory in
                    Directory.GetDirectories(ReplayerPathProvider.ThemesDir))
                {
                    // Every theme folder keeps its theme file at the same relative path. A null
                    // result means the folder gave no usable theme. The folder is skipped and
                    // loading continues with the next one.
                    ReplayerProfile profile =
                        new SaveLoadObjectJson().TryLoadObject<ReplayerProfile>(
                            directory + "\\" + 
                                ReplayerPathProvider.ReplayerProfileRelativePath);

                    // Because of this check, this method never adds a null entry to Profiles. That
                    // is what lets the lookup lambdas in GetReplayerProfile read RootDir without
                    // checking each entry for null first. Any RootDir value stored in the theme
                    // file itself is not used, because it is replaced below with the key built
                    // from the folder path.
                    if(profile != null)
                    {
                        // RootDir is the key GetReplayerProfile matches on. It is built from the
                        // folder path with the themes directory taken out. A loaded theme stands
                        // in for a built-in one only if the two keys are exactly equal, leading
                        // backslash included.
                        profile.RootDir =
                            directory.Remove(ReplayerPathProvider.ThemesDir);
                        // RootDir is set before the entry goes into the shared list, so the entry
                        // already carries its final key when lookups first see it. There is no
                        // check for an existing key. The new entry goes after everything already
                        // in the list, whether it came from earlier calls or from other code
                        // writing to the public list.
                        Profiles.Add(profile);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null when neither list holds the key. Matching uses string equality, so it is
        /// exact and case-sensitive: "\nova [PS]" would not find the first built-in theme.
        /// </summary>
        public static ReplayerProfile GetReplayerProfile(string rootDir)
        {
            // The folder-loaded list is searched first, so a theme folder whose key equals a
            // built-in key hides the built-in theme. The built-in list is consulted only when no
            // loaded theme matches.
            return Profiles.FirstOrDefault(h => h.RootDir == rootDir) ??
                DefaultProfiles.FirstOrDefault(h=>h.RootDir == rootDir);
        }
        
        public void CreateProfile(string rootDir, double w, double h,
                                  params double[] pars)
        {
        }
        
        /// <summary>
        /// Runs once, before any static member is first used. DefaultProfiles is therefore always
        /// filled by the time GetReplayerProfile falls back to it.
        /// </summary>
        static ReplayerProfileRepository()
        {
            // Every size and point here is a fraction of the table image, so layouts scale with
            // the window. Widths are divided by the table width and heights by the table height.
            // In the first theme, SeatWidth 0.1969… is 156/792, SeatHeight 0.0879… is 48/546 and
            // ReplayerWidthToHeight 1.4505… is 792/546. Each seat row passes its own reference
            // width and height before its coordinates. That lets rows measured on different image
            // sizes (792×546, 941×649, 953×657) sit in one theme, as long as every row's pair
            // matches the image its numbers came from.
            DefaultProfiles = new List<ReplayerProfile>
            {
                new ReplayerProfile()
                {
                    // HiddenHoldemCardWidth and BoardCardWidth are 50/792 and
                    // VisibleHoldemCardWidth is 30/792, so hidden and shown cards differ in size.
                    // The leading backslash on the key must stay, because lookups compare it
                    // exactly.
                    RootDir = "\\Nova [PS]",
                    
                    SeatWidth = 0.19696969696969696,
                    SeatHeight = 0.08791208791208792,

                    HiddenHoldemCardWidth = 0.06313131313131314,
                    VisibleHoldemCardWidth = 0.03787878787878788,

                    BoardCardWidth = 0.06313131313131314,

                    BoardTopLeftCorner = new Point(0.3446969696969697,
                        0.34798534798534797),
                    
                    PotFotSize = 14.0,
                    PotTopLeftCorner = new Point(0.46016771488469604,
                        0.3059360730593607),
                    
                    StacksizeFontSize = 14.0,
                    StacksizeForeground = "#D0ECCA",
                    NicknameFontSize = 14.0,

                    DeckBackground = "Gray",
                    
                    PotChipsStartPoint = new Point(0.4772727272727273,
                        0.4981684981684982),
                    
                    ChipWidth = 0.025252525252525252,
                    
                    MaxChipHeapsInBet = 3,
                    MaxChipHeapsInPot = 5,
                    MaxChipsInHeap = 5,
                    ReplayerWidthToHeight = 1.4505494505494505,
                    ColorMarkerWidth = 0.008648648648648649,

                    SeatDatas = new List<ReplayerSeatPositionData>()
                    {
                        new ReplayerSeatPositionData(10, 0, true,
                            792, 546, 436, 64, 464, 38, 516, 38, 480,
                            21, 512, 21, 473, 131, 423, 111, 586, 66),

                        new ReplayerSeatPositionData(10, 1, true,
                            792, 546, 593, 114, 621, 88, 673, 88, 646,
                            69, 678, 69, 530, 166, 607, 171, 746, 115),

                        new ReplayerSeatPositionData(10, 2, true,
                            792, 546, 636, 219, 664, 193, 716, 193, 695, 174,
                            727, 174, 561, 251, 629, 272, 783, 219),

                        new ReplayerSeatPositionData(10, 3, true,
                            792, 546, 601, 336, 629, 310, 681, 310, 665, 291,
                            697, 291, 519, 330, 613, 302, 755, 337),

                        new ReplayerSeatPositionData(10, 4, true,
                            792, 546, 439, 379, 467, 353, 518, 353, 506, 334,
                            538, 334, 450, 349, 431, 354, 590, 379),

                        new ReplayerSeatPositionData(10, 5, true,
                            792, 546, 196, 379, 224, 353, 276, 353, 253, 334,
                            285, 334, 325, 358, 353, 354, 191, 379),

                        new ReplayerSeatPositionData(10, 6, false,
                            792, 546, 34, 336, 65, 310, 117, 310, 90, 291,
                            122, 291, 181, 313, 191, 350, 32, 336),

                        new ReplayerSeatPositionData(10, 7, false,
                            792, 546, 0, 219, 28, 193, 80, 193, 54, 175,
                            86, 175, 163, 260, 107, 271, 0, 216),

                        new ReplayerSeatPositionData(10, 8, false,
                            792, 546, 42, 114, 70, 88, 122, 88, 93, 69,
                            125, 69, 202, 159, 159, 174, 41, 112),

                        new ReplayerSeatPositionData(10, 9, false,
                            792, 546, 199, 64, 228, 39, 280, 39, 245, 19,
                            277, 19, 329, 133, 257, 127, 198, 63),

                        new ReplayerSeatPositionData(9, 0, true,
                            792, 546, 436, 64, 464, 38, 516, 38, 480, 21,
                            512, 21, 473, 131, 423, 111, 586, 66),
                        new ReplayerSeatPositionData(9, 1, true,
                            792, 546, 593, 114, 621, 88, 673, 88, 646, 69,
                            678, 69, 530, 166, 607, 171, 746, 115),
                        new ReplayerSeatPositionData(9, 2, true,
                            792, 546, 636, 219, 664, 193, 716, 193, 695, 174,
                            727, 174, 561, 251, 629, 272, 783, 219),
                        new ReplayerSeatPositionData(9, 3, true,
                            792, 546, 601, 336, 629, 310, 681, 310, 665, 291,
                            697, 291, 519, 330, 613, 302, 755, 337),
                        new ReplayerSeatPositionData(9, 4, true,
                            792, 546, 439, 379, 467, 353, 518, 353, 506, 334,
                            538, 334, 450, 349, 431, 354, 590, 379),
                        new ReplayerSeatPositionData(9, 5, true,
                            941, 649, 379, 465, 411, 434, 471, 434, 429, 416,
                            454, 416, 417, 414, 539, 413, 376, 468),
                        new ReplayerSeatPositionData(9, 6, false,
                            792, 546, 0, 219, 28, 193, 80, 193, 54, 175,
                            86, 175, 163, 260, 107, 271, 0, 216),
                        new ReplayerSeatPositionData(9, 7, false,
                            792, 546, 42, 114, 70, 88, 122, 88, 93, 69,
                            125, 69, 202, 159, 159, 174, 41, 112),
                        new ReplayerSeatPositionData(9, 8, false,
                            792, 546, 199, 64, 228, 39, 280, 39, 245, 19,
                            277, 19, 329, 133, 257, 127, 198, 63),
                        new ReplayerSeatPositionData(6, 0, false,
                            953, 657, 383, 67, 418, 36, 479, 36, 437, 7,
                            474, 7, 428, 166, 539, 135, 382, 69),
                        new ReplayerSeatPositionData(6, 1, true,
                            953, 657, 742, 147, 776, 116, 837, 116, 792, 87,
                            829, 87, 667, 208, 747, 212, 924, 147),
                        new ReplayerSeatPositionData(6, 2, true,
                            953, 657, 742, 354, 776, 322, 837, 322, 792, 294,
                            829, 294, 667, 384, 691, 388, 927, 355),
                        new ReplayerSeatPositionData(6, 3, true,
                            953, 657, 383, 469, 416, 438, 476, 438, 439, 407,
                            476, 407, 411, 428, 550, 424, 568, 470),
                        new ReplayerSeatPositionData(6, 4, false,
                            953, 657, 26, 354, 61, 322, 121, 322, 74, 294,
                            111, 294, 231, 350, 230, 364, 24, 355),
                        new ReplayerSeatPositionData(6, 5, false,
                            953, 657, 26, 147, 60, 117, 120, 117, 74, 87,
                            111, 87, 231, 205, 189, 214, 27, 147),
                        new ReplayerSeatPositionData(3, 0, true,
                            792, 546, 593, 114, 621, 88, 673, 88, 646, 69,
                            678, 69, 530, 166, 607, 171, 746, 115),
                        new ReplayerSeatPositionData(3, 1, true,
                            941, 649, 379, 465, 411, 434, 471, 434, 429, 416,
                            454, 416, 417, 414, 539, 413, 376, 468),
                        new ReplayerSeatPositionData(3, 2, false,
                            792, 546, 42, 114, 70, 88, 122, 88, 93, 69,
                            125, 69, 202, 159, 159, 174, 41, 112),
                        new ReplayerSeatPositionData(2, 0, false,
                            953, 657, 383, 67, 418, 36, 479, 36, 437, 7,
                            474, 7, 428, 166, 539, 135, 382, 69),
                        new ReplayerSeatPositionData(2, 1, true,
                            953, 657, 383, 469, 416, 438, 476, 438, 439, 407,
                            476, 407, 411, 428, 550, 424, 568, 470),
                    }
                },
                
                new ReplayerProfile()
                {
                    RootDir = "\\Grinder [PokerGraphics.eu]",
                    
                    SeatWidth = 0.1535135135135135,
                    SeatHeight = 0.09561128526645768,

                    HiddenHoldemCardWidth = 0.036756756756756756,
                    VisibleHoldemCardWidth = 0.036756756756756756,

                    BoardTopLeftCorner = new Point(0.32756756756756755,
                        0.3652037617554859),

                    BoardCardWidth = 0.061621621621621624,
                    PotFotSize = 14.0,
                    PotTopLeftCorner = new Point(0.48,
                        0.5094043887147336),
                    
                    StacksizeFontSize = 14.0,
                    StacksizeForeground = "White",
                    NicknameFontSize = 14.0,
                    NicknameForeground = "#A7A7A7",
                    DeckBackground = "Gray",
                    
                    PotChipsStartPoint = new Point(0.3567567567567568,
                        0.5407523510971787),
                    
                    ChipWidth = 0.02918918918918919,
                    
                    MaxChipHeapsInBet = 1,
                    MaxChipHeapsInPot = 1,
                    MaxChipsInHeap = 1,
                    ReplayerWidthToHeight = 1.4498432601880877,
                    ColorMarkerWidth = 0.008648648648648649,

                    SeatDatas = new List<ReplayerSeatPositionData>()
                    {
                        new ReplayerSeatPositionData(6, 0, true,
                            925, 638, 394,
                            133, 528,
                            138, 528,
                            138, 528,
                            138, 564,
                            138, 416,
                            225, 400, 110, 466, 123),

                        new ReplayerSeatPositionData(6, 1, true,
                            925, 638, 777,
                            257, 745,
                            265, 745,
                            265, 709,
                            265, 745,
                            265, 776, 225, 881, 242, 908, 246),

                        new ReplayerSeatPositionData(6, 2, true,
                            925, 638, 777,
                            327, 745,
                            334, 745,
                            334, 709,
                            334, 745,
                            334, 776, 441, 881, 386, 908, 385),

                        new ReplayerSeatPositionData(6, 3, true,
                            925, 638, 393,
                            452, 452,
                            428, 452,
                            428, 452,
                            428, 488,
                            428, 378, 441, 432, 511, 463, 513),

                        new ReplayerSeatPositionData(6, 4, true,
                            925, 638, 10,
                            325, 144,
                            338, 144,
                            338, 144,
                            338, 180,
                            338, 210, 441, 21, 386, 14, 385),

                        new ReplayerSeatPositionData(6, 5, true,
                            925, 638, 10,
                            255, 144,
                            262, 144,
                            262, 144,
                            262, 180,
                            262, 220, 225, 24, 239, 14, 246),

                        new ReplayerSeatPositionData(10, 0, false,
                            1007, 695, 10,
                            142, 158,
                            156, 158,
                            156, 148,
                            156, 186,
                            156, 106, 241, 18, 126, 9, 138),

                        new ReplayerSeatPositionData(10, 1, false,
                            1007, 695, 217,
                            142, 364,
                            156, 364,
                            156, 354,
                            156, 392,
                            156, 309, 241, 224, 126, 220, 138),

                        new ReplayerSeatPositionData(10, 2, false,
                            1007, 695, 428,
                            142, 484,
                            201, 484,
                            201, 465,
                            201, 503,
                            201, 553, 241, 539, 126, 572, 138),

                        new ReplayerSeatPositionData(10, 3, false,
                            1007, 695, 635,
                            142, 606,
                            156, 606,
                            156, 568,
                            156, 606,
                            156, 644, 241, 755, 126, 779, 138),

                        new ReplayerSeatPositionData(10, 4, false,
                            1007, 695, 843,
                            142, 814,
                            156, 814,
                            156, 776,
                            156, 814,
                            156, 852, 241, 868, 126, 986, 138),

                        new ReplayerSeatPositionData(10, 5, false,
                            1007, 695, 843,
                            490, 814,
                            495, 814,
                            495, 776,
                            495, 814,
                            495, 852, 480, 868, 555, 986, 552),

                        new ReplayerSeatPositionData(10, 6, false,
                            1007, 695, 635,
                            490, 606,
                            495, 606,
                            495, 568,
                            495, 606,
                            495, 644, 480, 755, 555, 779, 552),

                        new ReplayerSeatPositionData(10, 7, false,
                            1007, 695, 428,
                            490, 484,
                            440, 484,
                            440, 465,
                            440, 503,
                            440, 553, 480, 539, 555, 572, 552),

                        new ReplayerSeatPositionData(10, 8, false,
                            1007, 695, 217,
                            490, 364,
                            495, 364,
                            495, 354,
                            495, 392,
                            440, 309, 480, 224, 555, 220, 552),

                        new ReplayerSeatPositionData(10, 9, false,
                            1007, 695, 10,
                            490, 158,
                            495, 158,
                            495, 148,
                            495, 186,
                            440, 106, 480, 18, 555, 9, 552),

                        new ReplayerSeatPositionData(9, 0, false,
                            1007, 695, 10,
                            142, 158,
                            156, 158,
                            156, 148,
                            156, 186,
                            156, 106, 241, 18, 126, 9, 138),

                        new ReplayerSeatPositionData(9, 1, false,
                            1007, 695, 217,
                            142, 364,
                            156, 364,
                            156, 354,
                            156, 392,
                            156, 309, 241, 224, 126, 220, 138),

                        new ReplayerSeatPositionData(9, 2, false,
                            1007, 695, 635,
                            142, 606,
                            156, 606,
                            156, 568,
                            156, 606,
                            156, 644, 241, 755, 126, 779, 138),

                        new ReplayerSeatPositionData(9, 3, false,
                            1007, 695, 843,
                            142, 814,
                            156, 814,
                            156, 776,
                            156, 814,
                            156, 852, 241, 868, 126, 986, 138),

                        new ReplayerSeatPositionData(9, 4, false,
                            1007, 695, 843,
                            490, 814,
                            495, 814,
                            495, 776,
                            495, 814,
                            495, 852, 480, 868, 555, 986, 552),

                        new ReplayerSeatPositionData(9, 5, false,
                            1007, 695, 635,
                            490, 606,
                            495, 606,
                            495, 568,
                            495, 606,
                            495, 644, 480, 755, 555, 779, 552),

                        new ReplayerSeatPositionData(9, 6, false,
                            1007, 695, 428,
                            490, 484,
                            440, 484,
                            440, 465,
                            440, 503,
                            440, 553, 480, 539, 555, 572, 552),

                        new ReplayerSeatPositionData(9, 7, false,
                            1007, 695, 217,
                            490, 364,
                            495, 364,
                            495, 354,
                            495, 392,
                            440, 309, 480, 224, 555, 220, 552),

                        new ReplayerSeatPositionData(9, 8, false,
                            1007, 695, 10,
                            490, 158,
                            495, 158,
                            495, 148,
                            495, 186,
                            440, 106, 480, 18, 555, 9, 552),
                        
                        
                        new ReplayerSeatPositionData(4, 0, false,
                            1007, 695, 217,
                            142, 364,
                            156, 364,
                            156, 354,
                            156, 392,
                            156, 309, 241, 224, 126, 220, 138),

                        new ReplayerSeatPositionData(4, 1, false,
                            1007, 695, 635,
                            142, 606,
                            156, 606,
                            156, 568,
                            156, 606,
                            156, 644, 241, 755, 126, 779, 138),
                        new ReplayerSeatPositionData(4, 2, false,
                            1007, 695, 635,
                            490, 606,
                            495, 606,
                            495, 568,
                            495, 606,
                            495, 644, 480, 755, 555, 779, 552),
                        new ReplayerSeatPositionData(4, 3, false,
                            1007, 695, 217,
                            490, 364,
                            495, 364,
                            495, 354,
                            495, 392,
                            440, 309, 480, 224, 555, 220, 552),

                        new ReplayerSeatPositionData(3, 0, false,
                            1007, 695, 217,
                            142, 364,
                            156, 364,
                            156, 354,
                            156, 392,
                            156, 309, 241, 224, 126, 220, 138),
                        
                        new ReplayerSeatPositionData(3, 1, false,
                            1007, 695, 635,
                            142, 606,
                            156, 606,
                            156, 568,
                            156, 606,
                            156, 644, 241, 755, 126, 779, 138),
                        
                    }
                }
            };
        }
    }
}
