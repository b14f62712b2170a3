/*
 * Sessions view model that loads asynchronously and reports whether loading has finished.
 */
using System.Threading.Tasks;

namespace ZenreVex.DataView
{
    public interface ISessionsViewModel
    {
        Task Load();
        bool IsLoaded { get; }
    }
}
