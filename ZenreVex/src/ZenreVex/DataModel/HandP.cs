/*
 * An empty class with only a parameterless constructor and no state.
 */
namespace ZenreVex.DataModel {
    
    public class HandP {
        public HandP() {
        }
    }
}
