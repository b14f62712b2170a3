/*
 * Scores how well a piece of text matches the searched text, returning the score as an integer
 * priority.
 */
namespace ZenreVex.Common.SearchDialog
{
    public interface ISearchHitPolicy
    {
        int GetHitSearchedTextPriority(string text, string searchedText);
    }
}
