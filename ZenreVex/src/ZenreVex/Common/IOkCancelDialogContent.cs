/*
 * Content of an OK/Cancel dialog, which answers whether OK can execute for its current state.
 */
namespace ZenreVex.Common
{
    public interface IOkCancelDialogContent
    {
        bool OkCanExecute();
    }
}
