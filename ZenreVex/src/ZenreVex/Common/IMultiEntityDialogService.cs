/*
 * Dialogs for multi-entities: a search dialog returning a MultiEntity subtype, and a name prompt
 * whose starting text defaults to null.
 */
namespace ZenreVex.Common
{
    public interface IMultiEntityDialogService
    {
        T ShowSearchDialog<T>() where T : MultiEntity;

        string ShowNewNameDialog<T>(string initialName = null);
    }
}
