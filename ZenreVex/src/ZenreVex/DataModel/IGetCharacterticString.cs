/*
 * Builds a characteristic string from any object through a single method.
 */
namespace ZenreVex.DataModel
{
    public interface IGetCharacterticString
    {
        string GetCharString(object obj);
    }
}
