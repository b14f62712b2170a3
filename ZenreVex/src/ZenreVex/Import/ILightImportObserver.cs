/*
 * Observer of a light import run: duplicate and imported hands, errors given as raw hand history
 * text, and each processed file path.
 */
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    public interface ILightImportObserver : IWorkerObserver
    {
        /// <summary>
        /// A duplicate gets its own callback apart from OnHandImported, so the two outcomes can be
        /// counted separately.
        /// </summary>
        void OnDuplicate(HandLightParseResult handLight);
        void OnError(string hh);
        void OnHandImported(HandLightParseResult handLight);
        void OnFileProcessed(string filePath);
    }
}
