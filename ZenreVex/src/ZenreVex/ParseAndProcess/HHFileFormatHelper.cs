/*
 * Tells supported files by extension, case-insensitively: "Hand.XML" lowercases to "hand.xml" and
 * passes.
 */
namespace ZenreVex.ParseAndProcess
{
    public class HhFileFormatHelper
    {
        public static readonly string SupportedFormatsString = "*.txt, *.xml";

        public static bool HasSupportedHhFileFormat(string filePath)
        {
            return filePath.ToLower().EndsWith(".txt") || filePath.ToLower().EndsWith(".xml");
        }
    }
}
