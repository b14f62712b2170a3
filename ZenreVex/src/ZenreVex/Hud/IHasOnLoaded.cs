/*
 * Single callback run when an item has loaded.
 */
namespace ZenreVex.Hud
{
    public interface IHasOnLoaded
    {
        void OnLoaded();
    }
}
