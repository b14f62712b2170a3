namespace ZenreVex
{
	/// <summary>
	/// Receives the startup status text while the loader opens the database and the modules.
	/// </summary>
	public interface ILoadStatusObserver
	{
		void OnStatusChanged(string newStatus);
	}
}
