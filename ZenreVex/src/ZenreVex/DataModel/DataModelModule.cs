/*
 * Provides an Initialize method that does nothing when called.
 */
namespace ZenreVex.DataModel
{
    public class DataModelModule
    {
        public void Initialize()
        {
        }
    }
}
