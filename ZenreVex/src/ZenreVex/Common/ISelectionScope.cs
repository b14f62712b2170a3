/*
 * Receives the SelectionInitiatedArgs for a selection that has been started within a scope.
 */
namespace ZenreVex.Common
{
    public interface ISelectionScope
    {
        void OnSelectionInitiated(SelectionInitiatedArgs args);
    }
}
