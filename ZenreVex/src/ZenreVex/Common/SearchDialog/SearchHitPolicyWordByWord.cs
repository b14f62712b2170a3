/*
 * Scores text against a lower-case query; a lower score ranks higher. Text that starts with the
 * query scores 0, and text that contains it elsewhere scores 1. A query of several words scores 2
 * when every word appears somewhere. Blank text or no match gives int.MaxValue.
 */
using Common;
using System.Linq;

namespace ZenreVex.Common.SearchDialog
{
    public class SearchHitPolicyWordByWord : ISearchHitPolicy
    {
        private string saveSearchedText;
        private string[] splittedSearchedText;

        public int GetHitSearchedTextPriority(string text, string searchedText)
        {
            if (string.IsNullOrWhiteSpace(text))
                return int.MaxValue;

            text = text.ToLower();

            if (text.Contains(searchedText))
            {
                if (text.StartsWith(searchedText))
                    return 0; // Max priority WHOLE TEXT is at the beginning // 

                return 1; // // Max common WHOLE TEXT // 
            }

            // Solving For WORD 
            if (saveSearchedText != searchedText)
            {
                saveSearchedText = searchedText;
                splittedSearchedText = searchedText.Split(' ').NotEqual("").ToArray();
            }

            // A one-word query that failed the whole-text check cannot match word by word, hence
            // Length > 1. Example: "ace king" against "king of ace" scores 2.
            if (splittedSearchedText.Length > 1 && splittedSearchedText.All(x => text.Contains(x)))
                return 2; // // Word match // 

            return int.MaxValue; // // No match // 
        }
    }
}
